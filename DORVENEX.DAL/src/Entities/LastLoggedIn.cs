/*
 * Stores a single UserId value in its own SQLite table.
 */
namespace DORVENEX.DAL.Entities
{
    public class LastLoggedIn : BaseEntity
    {
        public long UserId { get; set; }
    }
}
