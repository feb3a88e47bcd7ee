/*
 * Shows errors to the user, either as a full page chosen by ErrorType or as a text message, by
 * default on the UI thread.
 */
using System.Threading.Tasks;
using DORVENEX.Base.Enums;

namespace DORVENEX.Base.Interfaces
{
    public interface IErrorService
    {
        Task ShowErrorPage(ErrorType errorType);
        Task ShowErrorMessage(string message, bool onUIThread = true);
    }
}
