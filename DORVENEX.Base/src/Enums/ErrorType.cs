/*
 * Classifies errors as general, server or connection, which selects the error page to show.
 */
namespace DORVENEX.Base.Enums
{
    public enum ErrorType
    {
        General,
        Server,
        Connection
    }
}
