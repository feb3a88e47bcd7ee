/*
 * Drives the account tab. It exposes login state, user identity, a push-notification flag and a
 * list of MyAccountOption rows that the template selector renders by OptionType. Each time the
 * page appears, customer data is refreshed first, and only then are the bound properties
 * re-announced and the list rebuilt. Login, logout and the user-changed message all end the same
 * way: IsLoggedIn is raised and SetAccountOptions is called with the new state. The push flag is
 * read from the notification service on every get, while the backing field only serves the change
 * check in the setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;
using Xamarin.Forms;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Navigation;
using DORVENEX.Base.Enums;

namespace DORVENEX.Common.ViewModels.Tabs
{
    public class MyAccountPageViewModel : BaseViewModel<object>
    {
        private readonly IUserService _userService;
        private readonly IDialogService _dialogService;
        private readonly IApplicationsNavigationService _applicationsNavigationService;
        private readonly IPushNotificationService _pushNotificationService;
        private readonly IBackgroundImageService _backgroundImageService;

        private List<MyAccountOption> _accountOptions;
        /// <summary>
        /// Holds the service's state, read again before each write through the setter. It is used
        /// only to decide whether the service must be switched; the getter never reads it.
        /// </summary>
        private bool _pushNotifications;

        public MyAccountPageViewModel(
            INavigationService navigationService,
            IUserService userService,
            IDialogService dialogService, 
			IApplicationsNavigationService applicationsNavigationService,
			IPushNotificationService pushNotificationService,
			IBackgroundImageService backgroundImageService)
            : base (navigationService)
        {
            _userService = userService;
            _dialogService = dialogService;
            _applicationsNavigationService = applicationsNavigationService;
            _pushNotificationService = pushNotificationService;
            _backgroundImageService = backgroundImageService;

            // The command parameter is unboxed straight to NavigationTarget, so a binding that
            // passes any other type throws InvalidCastException when the command runs. The same
            // rule holds for ApplicationsNavigationTarget on the next line.
            NavigationCommand = CommandFactory.Instance.Create((target) => navigationService.NavigateTo((NavigationTarget)target));
            ApplicationNavigationCommand = CommandFactory.Instance.Create((target) => _applicationsNavigationService.NavigateTo((ApplicationsNavigationTarget)target));

            LoginCommand = CommandFactory.Instance.Create(EnsureUserIsLoggedIn);
            LogoutCommand = CommandFactory.Instance.Create(Logout);

            // This is seeded from the service so the first toggle compares against the real state.
            // If it were left at false while the service had pushes enabled, a first write of
            // false would count as no change, and DisablePushNotifications would not be called.
            _pushNotifications = _pushNotificationService.ArePushNotificationsEnabled();

            Title = Resources.MyAccountPageTitle;
        }

        public ICommand LoginCommand { get; private set; }

        public ICommand LogoutCommand { get; private set; }

        public ICommand NavigationCommand { get; set; }

        public ICommand ApplicationNavigationCommand { get; set; }

        public bool IsLoggedIn => _userService.IsLoggedIn;

        /// <summary>
        /// Both read through to CurrentUser on every get. Views only see new values after the
        /// explicit OnPropertyChanged calls in DoOnAppearing and OnCurrentUserChanged.
        /// </summary>
        public string UserId => _userService.CurrentUser.DorvenexId;

        public string UserName => _userService.CurrentUser.Name;

        public List<MyAccountOption> AccountOptions
        {
            get => _accountOptions;
            set => SetProperty(ref _accountOptions, value);
        }

        public bool PushNotifications
        {
            // Reads the service each time, so the switch shows changes made elsewhere once the
            // property is re-announced, as DoOnAppearing does.
            get { return _pushNotificationService.ArePushNotificationsEnabled(); }
            set
            {
                // The service is switched only when SetProperty reports a change against the
                // service's current state, so writing the same value twice switches it once.
                _pushNotifications = _pushNotificationService.ArePushNotificationsEnabled();
                if (SetProperty(ref _pushNotifications, value))
                {
                    if (value)
                    {
                        _pushNotificationService.EnablePushNotifications();
                    }
                    else
                    {
                        _pushNotificationService.DisablePushNotifications();
                    }
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The override must stay void, so it is async void and callers do not wait for it.
        /// Awaiting UpdateCustomerData first means the notifications below fire only after the
        /// refresh, so bindings read the updated user.
        /// </summary>
        protected override async void DoOnAppearing()
        {
            base.DoOnAppearing();

            await _userService.UpdateCustomerData();

            OnPropertyChanged(nameof(PushNotifications));
            OnPropertyChanged(nameof(IsLoggedIn));
            OnPropertyChanged(nameof(UserId));
            OnPropertyChanged(nameof(UserName));
            SetAccountOptions(IsLoggedIn);
        }

        protected override void AttachEvents()
        {
            base.AttachEvents();

            // The key and the <IUserService, bool> type arguments must match the sender's Send
            // exactly, or the handler never fires.
            MessagingCenter.Subscribe<IUserService, bool>(this, "CurrentUserChangedMessageKey", OnCurrentUserChanged);
        }

        protected override void DetachEvents()
        {
            base.DetachEvents();

            MessagingCenter.Unsubscribe<IUserService, bool>(this, "CurrentUserChangedMessageKey");
        }

        #region Property Image

        /// <summary>
        /// Each get asks the service again. The callback raises PropertyChanged for this same
        /// property, which makes bindings re-read it, so the service can hand back a different
        /// image later.
        /// </summary>
        public ImageSource MyAccountBackgroundImage => _backgroundImageService.GetBackgroundImage(ImageType.MyAccount, DefaultMyAccountBackgroundImage, () => OnPropertyChanged(nameof(MyAccountBackgroundImage)));

        const string DefaultMyAccountBackgroundImage = "account_bg";

        #endregion

        #region Commands

        async Task EnsureUserIsLoggedIn()
        {
            // OnLoggedIn is handed to EnsureAuth as the follow-up step. The login-state
            // refresh happens inside it, not here.
            await _userService.EnsureAuth(OnLoggedIn);
        }

        /// <summary>
        /// Shows the message before updating state, and passes true directly instead of re-reading
        /// the service.
        /// </summary>
        async Task OnLoggedIn()
        {
            await _dialogService.ShowMessage(Resources.MyAccount_LoggedinMessage);

            OnPropertyChanged(nameof(IsLoggedIn));
            SetAccountOptions(true);
        }

        /// <summary>
        /// State is updated before the logged-out message, so the list already shows the public
        /// rows while the dialog is open. If Logout throws, neither the update nor the message
        /// happens.
        /// </summary>
        async Task Logout()
        {
            await _userService.Logout();

            OnPropertyChanged(nameof(IsLoggedIn));
            SetAccountOptions(false);

            await _dialogService.ShowMessage(Resources.MyAccount_LoggedoutMessage);
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Builds a fresh list of eleven rows in display order on every call. When isLogged is
        /// false, the rows flagged OnlyLoggedUsers are dropped: the my-account header, profile,
        /// orders and logout. That leaves seven rows, starting with the video-channel row, which
        /// then has no header above it.
        /// </summary>
        void SetAccountOptions(bool isLogged)
        {
            var options = new List<MyAccountOption>
            {
                new MyAccountOption
                {
                    OnlyLoggedUsers = true,
                    Text = Resources.MyAccount_GroupMyAccount,
                    OptionType = MyAccountOptionType.GroupHeader,
                },
                new MyAccountOption
                {
                    OnlyLoggedUsers = true,
                    Text = Resources.MyAccount_ProfilManage,
                    Icon = "ico_account_profil",
                    Target = NavigationTarget.MyAccountProfileManagement,
                    OptionType = MyAccountOptionType.Navigation,
                },
                new MyAccountOption
                {
                    OnlyLoggedUsers = true,
                    Text = Resources.MyAccount_MyOrders,
                    Icon = "ico_account_orders",
                    Target = NavigationTarget.MyAccountMyOrders,
                    OptionType = MyAccountOptionType.Navigation,
                },
                new MyAccountOption
                {
                    OnlyLoggedUsers = false,
                    Text = Resources.MyAccount_EDNATV,
                    Icon = "ico_account_tv",
                    ApplicationsTarget=ApplicationsNavigationTarget.Youtube,
                    OptionType = MyAccountOptionType.ApplicationNavigation
                },
                new MyAccountOption
                {
                    OnlyLoggedUsers = false,
                    Text = Resources.MyAccount_GroupSetting,
                    OptionType = MyAccountOptionType.GroupHeader,
                },
                new MyAccountOption
                {
                    OnlyLoggedUsers = false,
                    Text = Resources.MyAccount_PushNotifications,
                    Icon = "ico_account_push",
                    Command = CommandFactory.Instance.Create(() => PushNotifications = !PushNotifications),
                    OptionType = MyAccountOptionType.Setup,
                },
                new MyAccountOption
                {
                    OnlyLoggedUsers = false,
                    Text = Resources.MyAccount_Contact,
                    Icon = "ico_account_contact",
                    Target = NavigationTarget.MyAccountContact,
                    OptionType = MyAccountOptionType.Navigation,
                },
                new MyAccountOption
                {
                    OnlyLoggedUsers = false,
                    Text = Resources.MyAccount_AGB,
                    Icon = "ico_account_agb",
                    Target = NavigationTarget.MyAccountAgb,
                    OptionType = MyAccountOptionType.Navigation,
                },
                new MyAccountOption
                {
                    OnlyLoggedUsers = false,
                    Text = Resources.MyAccount_PrivacyPolicy,
                    Icon = "ico_account_datenschutz",
                    Target = NavigationTarget.MyAccountPrivacyPolicy,
                    OptionType = MyAccountOptionType.Navigation,
                },
                new MyAccountOption
                {
                    OnlyLoggedUsers = false,
                    Text = Resources.MyAccount_Imprint,
                    Icon = "ico_account_impressum",
                    Target = NavigationTarget.MyAccountImprint,
                    OptionType = MyAccountOptionType.Navigation,
                },
                new MyAccountOption
                {
                    OnlyLoggedUsers = true,
                    Text = Resources.MyAccount_LogOut,
                    Icon = "ico_account_logout",
                    Command = LogoutCommand,
                    OptionType = MyAccountOptionType.Command,
                },
            };

            // Where keeps the public rows in their original order. The push row's command flips
            // PushNotifications through its setter, so a tap calls EnablePushNotifications or
            // DisablePushNotifications.
            AccountOptions = isLogged ? options : options.Where(z => !z.OnlyLoggedUsers).ToList();
        }

        /// <summary>
        /// Ignores the isLoggedIn argument and re-reads login state from the service before
        /// rebuilding the options.
        /// </summary>
        void OnCurrentUserChanged(IUserService userService, bool isLoggedIn)
        {
            OnPropertyChanged(nameof(IsLoggedIn));
            OnPropertyChanged(nameof(UserId));
            OnPropertyChanged(nameof(UserName));
            SetAccountOptions(IsLoggedIn);
        }

        #endregion
    }
}
