// Stand-in for the Acr.UserDialogs package: the dialog interface the app calls (DialogService).
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>
    /// The package's interface also has toasts and login and date prompts; these are absent here.
    /// </summary>
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);

        void HideLoading();

        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);

        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);

        Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null);
    }
}
