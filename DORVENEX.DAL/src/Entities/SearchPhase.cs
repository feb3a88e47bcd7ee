/*
 * Stored search text with a hit count and the time it was searched.
 */
using System;

namespace DORVENEX.DAL.Entities
{
    public class SearchPhase : BaseEntity
    {
        public string Phase { get; set; }        
        public int HitCount { get; set; }
        public DateTime SearchOn { get; set; }
    }
}
