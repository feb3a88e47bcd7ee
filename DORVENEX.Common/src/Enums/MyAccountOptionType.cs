/*
 * Kinds of option the account menu lists, including plain group headers.
 */
namespace DORVENEX.Common.Enums
{
    public enum MyAccountOptionType
    {
        Navigation,
        ApplicationNavigation,
        Setup,
        Command,
        GroupHeader
    }
}
