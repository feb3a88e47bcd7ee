/*
 * Gives every entity an auto-increment SQLite primary key; Repository.Save inserts when Id is
 * zero.
 */
using SQLite;

namespace DORVENEX.DAL.Entities
{
    public abstract class BaseEntity
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
    }
}
