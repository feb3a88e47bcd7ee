/*
 * Drives page navigation for an app whose main page may be a TabbedPage. A target maps through
 * NavigationRegistration to a page type and a view-model type, both resolved from the container
 * and wired together. The page is then pushed on the current or given tab's page, or shown as a
 * modal inside a BaseNavigationPage, with the push done on the main thread. URLs are resolved
 * through UrlNavigationHelper, which can first switch tabs and reset their stacks. The error-page
 * flags in NavigationHelper are checked before each target push, so during an error page only the
 * error page itself can be opened.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DORVENEX.Base.Helpers;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models.Tracking;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Utils;
using DORVENEX.Common.Views;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace DORVENEX.Common.Services
{
    public class NavigationService : INavigationService
    {
        private readonly IDialogService _dialogService;
        private readonly ITrackingService _trackingService;

        public NavigationService(IDialogService dialogService, ITrackingService trackingService)
        {
            _trackingService = trackingService;
            _dialogService = dialogService;
        }

        /// <summary>
        /// Checked here before any page is created. NavigateToPage checks again on the main thread
        /// when the push actually runs.
        /// </summary>
        public async Task NavigateTo(NavigationTarget target, object parameter)
        {
            if (!AllowNavigate(target))
            {
                return;
            }

            await Navigate(target, parameter, false);
        }

        /// <summary>
        /// Pushes on the root page of the given tab rather than on the visible one.
        /// </summary>
        public async Task NavigateTo(TabType tabType, NavigationTarget target, object parameter)
        {
            if (!AllowNavigate(target))
            {
                return;
            }

            await Navigate(target, parameter, false, tabType);
        }

        public async Task NavigateToModal(NavigationTarget target, object parameter)
        {
            if (!AllowNavigate(target))
            {
                return;
            }

            await Navigate(target, parameter, modal : true);
        }

        public async Task NavigateTo(string url)
        {
            // Only the displayed flag is checked here. The displaying rule is applied later in
            // NavigateToPage against the resolved page's target.
            if (NavigationHelper.ErrorPageDisplayed)
            {
                return;
            }

            Page page = await Resolve(url);
            // Null when no listener recognizes the URL, or when the URL only switched to a tab's
            // root page.
            if (page == null)
            {
                return;
            }

            // Modality comes from the IsModal flag that Resolve set from the URL's DisplayModal.
            // Pages that are not a BaseContentPage are pushed normally.
            await NavigateToPage(page, (page as BaseContentPage)?.IsModal ?? false);
        }

        public async Task CloseModal(bool animated = true)
        {
            await GetCurrentPage().Navigation.PopModalAsync(animated);
        }

        public Page Resolve(NavigationTarget target, object parameter, bool modal)
        {
            // The page and view model are resolved separately from the container. The view model
            // becomes the page's BindingContext at the end.
            NavigationRegistrationItem navigation = NavigationRegistration.Get(target);

            Page page = ContainerRegistration.Resolve(navigation.PageType) as Page;
            object viewModel = ContainerRegistration.Resolve(navigation.ViewModelType);

            // Is displayed modally?
            var baseContentPage = page as BaseContentPage;
            if (baseContentPage != null)
            {
                baseContentPage.IsModal = modal;
                baseContentPage.NavigationTarget = target;
            }

            // Pass parameter to view model
            var baseViewModel = viewModel as IBaseViewModel;
            if (baseViewModel != null)
            {
                baseViewModel.NavigationTarget = target;
                baseViewModel.IsModal = modal;
                baseViewModel.ParameterObject = parameter;
                // Forwards the page's appearing and disappearing events to the view model's
                // lifecycle methods.
                page.Appearing += (sender, e) =>
                {
                    baseViewModel.OnAppearing();
                };

                page.Disappearing += (sender, e) =>
                {
                    baseViewModel.OnDisappearing();
                };
            }

            page.BindingContext = viewModel;

            return page;
        }

        public async Task ReloadPreviousPage()
        {
            Page currentPage = GetCurrentPage();
            Page currentModal = currentPage.GetCurrentModal();

            // An error page on top is closed rather than reloaded. Otherwise the top modal, or the
            // page itself when no modal is open, reloads its view model.
            if (currentModal != null && IsErrorPage(currentModal))
            {
                await PopModal(currentPage);
            }
            else
            {
                await ReloadPage(currentModal ?? currentPage);
            }
        }

        public async Task ResetNavigationStack(TabType tabType)
        {
            // Works from the tab's root page, so a tab that is not currently shown can also be
            // reset.
            Page currentPage = GetTabRootPage(tabType);
            if (currentPage != null)
            {
                await CloseAllWindows(currentPage);
                // Modals and popups are cleared first, then the tab's pushed pages are popped
                // without animation.
                await currentPage.Navigation.PopToRootAsync(false);
            }
        }

        public async Task CloseAllWindows(Page currentPage = null)
        {
            if (currentPage == null)
            {
                currentPage = GetCurrentPage();
            }
            // Dialogs are cancelled first so none stays above the pages being closed.
            _dialogService.HideDialogs();
            // Popups are popped on the main thread without being awaited, so the method can return
            // before they are gone.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await currentPage.Navigation.PopAllPopupAsync(false);
            });
            // Pops one modal at a time until the modal stack is empty.
            while (currentPage.Navigation.ModalStack.Any())
            {
                await currentPage.Navigation.PopModalAsync(false);
            }
        }

        private async Task ReloadPage(Page page)
        {
            IBaseViewModel baseViewModel = page.BindingContext as IBaseViewModel;
            // A page whose BindingContext is not an IBaseViewModel is skipped by awaiting an
            // already finished task.
            await (baseViewModel?.Reload() ?? Task.FromResult(true));
        }

        public bool IsApplicationUrl(string url)
        {
            return UrlNavigationHelper.IsApplicationUrl(url);
        }

        public async Task<Page> Resolve(string url)
        {
            // Null when no registered listener matches the URL.
            var urlNavigation = UrlNavigationHelper.ResolveListener(url);

            if (urlNavigation == null)
            {
                return null;
            }

            // A URL tied to a tab is tracked and resets that tab's stack, and "DisplayTab" is sent
            // with the tab index. A root-page URL needs nothing more, so null is returned.
            if (urlNavigation.Tab != TabType.None)
            {
                _trackingService.Track(new HomePageNavigationTrackingData {NavigatedPageUrl = url});
                await ResetNavigationStack(urlNavigation.Tab);
                MessagingCenter.Send<object, int>(this, "DisplayTab", (int) urlNavigation.Tab);
                if (urlNavigation.IsRootPage)
                {
                    return null;
                }
            }

            // Otherwise the listener builds the parameter from the URL, and the page is resolved
            // like any other target.
            object parameter = urlNavigation.CreateParameter(url);

            return Resolve(urlNavigation.Target, parameter, urlNavigation.DisplayModal);
        }

        public Page GetCurrentPage()
        {
            Page currentPage = Application.Current.MainPage;
            TabbedPage tabbedPage = currentPage as TabbedPage;
            if (tabbedPage != null)
            {
                // With tabs, the visible page is the selected child rather than the TabbedPage
                // itself.
                currentPage = tabbedPage.CurrentPage;
            }

            return currentPage;
        }

        public Page GetTabRootPage(TabType tabType)
        {
            Page currentPage = Application.Current.MainPage;
            TabbedPage tabbedPage = currentPage as TabbedPage;
            if (tabbedPage != null)
            {
                // The TabType value is used as the child index, so the enum order must match the
                // tab order. For example, value 2 selects the third child.
                currentPage = tabbedPage.Children[(int) tabType];
            }

            return currentPage;
        }

        public async Task GoBack()
        {
            var currentPage = GetCurrentPage();
            if (currentPage != null)
            {
                // PopAsync is called only when the navigation stack has pages.
                if (currentPage.Navigation.NavigationStack.Any())
                {
                    await currentPage.Navigation.PopAsync(false);
                }
            }
        }

        private async Task Navigate(NavigationTarget target, object parameter, bool modal, TabType? tabType = null)
        {
            // Resolve page by target
            Page page = Resolve(target, parameter, modal);

            await NavigateToPage(page, modal, tabType);
        }

        private Task NavigateToPage(Page page, bool modal, TabType? tabType = null)
        {
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();

            // On the first navigation the page becomes the main page directly, with no push and no
            // permission check.
            if (Application.Current.MainPage == null)
            {
                Application.Current.MainPage = page;

                tcs.SetResult(null);
            }
            else
            {
                // Get the current visible page
                Page currentPage = tabType == null ? GetCurrentPage() : GetTabRootPage((TabType) tabType);
                // The top modal is captured now, before the push is queued, so a new modal stacks
                // above any modal already open.
                Page currentModal = currentPage.GetCurrentModal();

                if (modal)
                {
                    // The returned task is completed through tcs inside the main-thread action,
                    // after the push or after a refused check. Pages that are not a
                    // BaseContentPage are checked as MainPage.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Check if navigation to the page's target is allowed.
                        if (AllowNavigate((page as BaseContentPage)?.NavigationTarget ?? NavigationTarget.MainPage))
                        {
                            // Each modal is wrapped in a BaseNavigationPage, and it goes on the
                            // top modal when one is open, otherwise on the current page.
                            if (currentModal != null)
                            {
                                await currentModal.Navigation.PushModalAsync(new BaseNavigationPage(page));
                            }
                            else
                            {
                                await currentPage.Navigation.PushModalAsync(new BaseNavigationPage(page));
                            }
                        }
                        // Completed even when navigation was refused, so callers awaiting the task
                        // are not left waiting.
                        tcs.SetResult(null);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Check if navigation to the page's target is allowed.
                        if (AllowNavigate((page as BaseContentPage)?.NavigationTarget ?? NavigationTarget.MainPage))
                        {
                            // Non-modal pages are pushed on the visible page, or on the given
                            // tab's root page, not on an open modal.
                            await currentPage.Navigation.PushAsync(page);
                        }
                        tcs.SetResult(null);
                    });
                }
            }

            return tcs.Task;
        }

        private async Task PopModal(Page currentPage)
        {
            // The pop is only queued to the main thread, so the returned task finishes once it is
            // queued, not when the modal is gone.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () => { await currentPage.Navigation.PopModalAsync(); });
            });
        }

        private bool IsErrorPage(Page page)
        {
            return page is IErrorPage;
        }

        private bool AllowNavigate(NavigationTarget target)
        {
            // Once an error page is displayed, every navigation is refused. While one is being
            // displayed, only the ErrorPage target passes.
            if (NavigationHelper.ErrorPageDisplayed)
            {
                return false;
            }

            if (NavigationHelper.ErrorPageDisplaying && target != NavigationTarget.ErrorPage)
            {
                return false;
            }

            return true;
        }
    }
}
