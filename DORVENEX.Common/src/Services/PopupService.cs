/*
 * Pushes popups onto whichever navigation is topmost: the current modal page if there is one, else
 * the current page. Standard popups wrap a registered view in a new EdPopupPage carrying the close
 * callback. Custom popups are registered pages whose Disappearing event runs the callback. Both
 * methods return a task that completes only after the push has finished on the main thread.
 */
using Rg.Plugins.Popup.Extensions;

namespace DORVENEX.Common.Services
{
	using System;
	using System.Threading.Tasks;
	using DORVENEX.Common.Interfaces.Services;
	using DORVENEX.Common.Popups;
	using DORVENEX.Common.Views.Popups;
	using Rg.Plugins.Popup.Pages;
	using Utils;
	using Xamarin.Forms;



	using Rg.Plugins.Popup.Extensions;

	public class PopupService : IPopupService
	{
		public Task HidePopup()
		{
			// Pops every popup on the current page's navigation, not just the latest one.
			return PageHelper.GetCurrentPage().Navigation.PopAllPopupAsync();
		}

		public Task ShowPopup(PopupType popupType, object popupViewModel, Action closeCallback = null)
		{
			var page = PageHelper.GetCurrentPage();
			var currentModal = PageHelper.GetCurrentModal(page);

			var popupView = PopupRegistration.Get(popupType);
			popupView.HorizontalOptions = LayoutOptions.FillAndExpand;
			popupView.VerticalOptions = LayoutOptions.Center;
			popupView.BindingContext = popupViewModel;

			var popupPage = new EdPopupPage()
			{
				MainContent = popupView,
				CloseCallback = closeCallback
			};

			// This source links the queued main-thread push back to the caller, so awaiting the
			// returned task waits until the popup is pushed.
			var tcs = new TaskCompletionSource<object>();
			Device.BeginInvokeOnMainThread(
				async () =>
				{
					if (currentModal != null)
					{
						await currentModal.Navigation.PushPopupAsync(popupPage);
					}
					else
					{
						await page.Navigation.PushPopupAsync(popupPage);
					}
					tcs.SetResult(null);
				});

			return tcs.Task;

		}

		public Task ShowCustomPopup(PopupType popupType, object popupViewModel, Action closeCallback = null)
		{
			var page = PageHelper.GetCurrentPage();
			var currentModal = PageHelper.GetCurrentModal(page);

			var popupPage = PopupRegistration.GetCustomPopup(popupType);
			popupPage.BindingContext = popupViewModel;

			popupPage.Disappearing += (sender, e) =>
			{
				if(closeCallback != null)
				{
					closeCallback();
				}
			};

			var tcs = new TaskCompletionSource<object>();
			Device.BeginInvokeOnMainThread(
				async () =>
				{
					if (currentModal != null)
					{
						await currentModal.Navigation.PushPopupAsync(popupPage);
					}
					else
					{
						await page.Navigation.PushPopupAsync(popupPage);
					}
					tcs.SetResult(null);
				});

			return tcs.Task;

		}
	}
}
