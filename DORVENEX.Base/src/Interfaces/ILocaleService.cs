/*
 * Supplies the current locale to callers as a formatted code string.
 */
namespace DORVENEX.Base.Interfaces
{
    public interface ILocaleService
    {
        string GetFormattedCode();
    }
}
