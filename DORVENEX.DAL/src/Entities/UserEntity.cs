/*
 * SQLite row for a user, holding a name, DorvenexId and DorvenexCustomerId.
 */
namespace DORVENEX.DAL.Entities
{
    public class UserEntity : BaseEntity
    {
        public string Name { get; set; }
        public string DorvenexId { get; set; }
        public long DorvenexCustomerId { get; set; }
    }
}
