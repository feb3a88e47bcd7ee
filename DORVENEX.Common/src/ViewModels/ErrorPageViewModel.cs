/*
 * Turns an ErrorType navigation parameter into a title and an error image, and offers a command
 * that reloads the page shown before the error. The mapping runs from SetParam through
 * OnInitialize, so both values are set as soon as the parameter is.
 */
using DORVENEX.Base.Enums;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Utils;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Strings;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels
{
    public class ErrorPageViewModel : BaseViewModel<ErrorType>
    {
        private readonly IDialogService _dialogService;

        public ImageSource ErrorImageSource { get; set; }
        public ICommand ReloadCommand { get; private set; }

        public ErrorPageViewModel(IDialogService dialogService, INavigationService navigationService) : base(navigationService)
        {
            _dialogService = dialogService;

            ReloadCommand = CommandFactory.Instance.Create(() => Reload());
        }

        protected override void OnInitialize(ErrorType parameter)
        {
            base.OnInitialize(parameter);
            ResolveErrorType(parameter);
        }

		private void ResolveErrorType(ErrorType errorType)
		{
		    // An ErrorType not listed here leaves Title as it was and ErrorImageSource null.
		    switch (errorType)
		    {
                case ErrorType.General:
                    Title = Resources.GeneralErrorTitle;
                    ErrorImageSource = ImageSource.FromFile("error.png");
                    break;
                case ErrorType.Server:
		            Title = Resources.ServerErrorTitle;
                    ErrorImageSource = ImageSource.FromFile("error_server.png");
                    break;
                case ErrorType.Connection:
		            Title = Resources.ConnectionErrorTitle;
                    ErrorImageSource = ImageSource.FromFile("error_connection.png");
                    break;
            }
		}

        /// <summary>
        /// Completes when the task from NavigationService.ReloadPreviousPage completes.
        /// </summary>
        private async Task Reload()
        {
            await NavigationService.ReloadPreviousPage();
        }
    }
}
