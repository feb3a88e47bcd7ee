/*
 * Names three image kinds: login home, my account and categories.
 */
namespace DORVENEX.Base.Enums
{
    public enum ImageType
    {
        LoginHome,
        MyAccount,
        Categories
    }
}
