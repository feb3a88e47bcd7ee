/*
 * Remembers whether the basket disclaimer has already been shown.
 */
namespace DORVENEX.Common.Interfaces.Data
{
    public interface IUserSettingsService
    {
        bool IsBasketDisclaimerShown { get; set; }
    }
}
