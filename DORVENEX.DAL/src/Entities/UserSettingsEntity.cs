/*
 * Per-user SQLite row that records whether the basket disclaimer has already been shown.
 */
namespace DORVENEX.DAL.Entities
{
    public class UserSettingsEntity : BaseEntity
    {
        public long UserId { get; set; }
        public bool IsBasketDisclaimerShown { get; set; }
    }
}
