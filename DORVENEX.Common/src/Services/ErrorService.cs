/*
 * Shows errors either as a dialog through the dialog service or as a modal error page through
 * navigation. When the work is sent to the main thread, the returned task completes as soon as the
 * work is queued, not when the dialog or page appears.
 */
using System.Threading.Tasks;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Utils;
using Xamarin.Forms;

namespace DORVENEX.Common.Services
{
	using System;

	internal class ErrorService : IErrorService
	{
		private readonly INavigationService _navigationService;
		private readonly IDialogService _dialogService;
		public ErrorService(INavigationService navigationService, IDialogService dialogService)
		{
			_navigationService = navigationService;
			_dialogService = dialogService;
		}

		public async Task ShowErrorMessage(string message, bool onUIThread = true)
		{
			if(onUIThread)
			{
				Device.BeginInvokeOnMainThread(
					async () =>
					{
						await _dialogService.ShowError(message);
					});
			}
			else
			{
				await _dialogService.ShowError(message);
			}
		}

		public async Task ShowErrorPage(ErrorType errorType)
		{
			// The shared flag is set before navigating, so while it stays set, later calls return
			// at once instead of stacking another error page.
			if (NavigationHelper.ErrorPageDisplaying) return;

			NavigationHelper.SetErrorPageDisplaying(true);

			if (DeviceHelper.IsDroid)
			{
				Device.BeginInvokeOnMainThread(
					async () =>
					{
						await _navigationService.NavigateToModal(NavigationTarget.ErrorPage, errorType);
					});
			}
			else
			{
				await _navigationService.NavigateToModal(NavigationTarget.ErrorPage, errorType);
			}
		}
	}
}
