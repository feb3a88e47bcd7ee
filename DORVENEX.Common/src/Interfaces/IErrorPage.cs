namespace DORVENEX.Common.Interfaces
{
    /// <summary>
    /// Marks the page that shows an error, so a reload closes it instead of reloading it.
    /// </summary>
    public interface IErrorPage
    {
    }
}
