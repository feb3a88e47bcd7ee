/*
 * User dialogs: toasts, typed prompts, action sheets, messages and errors. Remove and RemoveAll
 * ask a removal question, about one item or about all, and return the answer as a bool.
 */
using System.Threading.Tasks;
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Interfaces.Services
{
    public interface IDialogService
    {
        void ShowToast(string message);

        Task<PromptResult<T>> Prompt<T>(PromptConfig<T> config);

        Task<string> DisplayActionSheet(string title, string[] buttons);

        Task ShowMessage(string message, string title = null);

        Task ShowError(string message, string title = null);

        void HideDialogs();

        Task<bool> Remove(string itemTitle);

        Task<bool> RemoveAll(string message);
    }
}
