/*
 * Starts the app. The constructor loads the XAML and registers the shared services, and only then
 * resolves the navigation service to open the main page. OnStart runs after construction and
 * starts a background image sync. Later code reaches these services through ContainerRegistration,
 * so any interface used at runtime must be registered here or by the platform, or Resolve hands
 * back null.
 */
using System.Threading;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Services;
using DORVENEX.API.Services.Utils;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Services;
using DORVENEX.Common.Utils;
using DORVENEX.Common.Utils.Cache;
using DORVENEX.DAL.Interfaces;
using DORVENEX.DAL.Services;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace DORVENEX.Common
{
    /// <summary>
    /// The app: registers its services and opens the main page. The platform registers what a
    /// device provides (toasts, key store, cookies, push, tracking, user dialogs) before creating
    /// it, and sets the screen size.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Static so any code can read it without the container; it stays 0 until something assigns
        /// it.
        /// </summary>
        public static int ScreenWidth { get; set; }

        public static int ScreenHeight { get; set; }

        public App()
        {
            InitializeComponent();

            RegisterServices();

            // Must follow RegisterServices, because before that INavigationService is not
            // registered and Resolve would return null. The returned task is not awaited, so the
            // constructor can return before navigation finishes.
            ContainerRegistration.Resolve<INavigationService>().NavigateTo(NavigationTarget.MainPage);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Runs with CancellationToken.None, so the sync cannot be cancelled from here, and its
            // Task<bool> result is neither awaited nor checked. The constructor has already
            // registered the service, so the resolve finds it.
            ContainerRegistration.Resolve<IBackgroundImageService>().SynchronizeImages(CancellationToken.None);
        }

        /// <summary>
        /// Each Register call makes a single shared instance that Unity builds on first resolve.
        /// The order of these calls therefore does not matter, but all of them must happen before
        /// the first Resolve.
        /// </summary>
        private static void RegisterServices()
        {
            ContainerRegistration.Register<ISettingsProvider, SettingsProvider>();
            ContainerRegistration.Register<ISqLiteConnectionProvider, SqLiteConnectionProvider>();
            // Open generic mapping: any IRepository<T> resolves to Repository<T>, and one instance
            // is kept for each element type.
            ContainerRegistration.Register(typeof(IRepository<>), typeof(Repository<>));
            ContainerRegistration.Register<ILocaleService, LocaleService>();
            ContainerRegistration.Register<IConnectivityService, ConnectivityService>();
            ContainerRegistration.Register<IMemoryCacheService, MemoryCacheService>();
            ContainerRegistration.Register<IPrivilegeService, PrivilegeService>();
            ContainerRegistration.Register<IErrorService, ErrorService>();

            // REST-level services, one interface for each area of the shop API.
            ContainerRegistration.Register<IApiUrlProvider, ApiUrlProvider>();
            ContainerRegistration.Register<IRestService, RestService>();
            ContainerRegistration.Register<IRestApiErrorHandler, RestApiErrorHandler>();
            ContainerRegistration.Register<IRestPrivilegesHandler, RestPrivilegesHandler>();
            ContainerRegistration.Register<IRestAuthService, RestAuthService>();
            ContainerRegistration.Register<IRestCustomerData, RestCustomerData>();
            ContainerRegistration.Register<IRestUrlsService, RestUrlsService>();
            ContainerRegistration.Register<IRestCategoryService, RestCategoryService>();
            ContainerRegistration.Register<IRestAppProductData, RestAppProductData>();
            ContainerRegistration.Register<IRestSearchService, RestSearchService>();
            ContainerRegistration.Register<IRestTextService, RestTextService>();
            ContainerRegistration.Register<IRestBasketService, RestBasketService>();
            ContainerRegistration.Register<IRestWishlistService, RestWishlistService>();
            ContainerRegistration.Register<IRestCalculatorService, RestCalculatorService>();
            ContainerRegistration.Register<IRestBackgroundImagesService, RestBackgroundImagesService>();

            // App-level services: commands, navigation and dialogs first, then the data services
            // that view models call.
            ContainerRegistration.Register<ICommandFactory, CommandFactory>();
            ContainerRegistration.Register<INavigationService, NavigationService>();
            ContainerRegistration.Register<IDialogService, DialogService>();
            ContainerRegistration.Register<IPopupService, PopupService>();
            ContainerRegistration.Register<IApplicationsNavigationService, ApplicationsNavigationService>();
            ContainerRegistration.Register<IExternalUrlManager, ExternalUrlManager>();
            ContainerRegistration.Register<ICacheKeyFactory, DorvenexCacheKeyFactory>();
            ContainerRegistration.Register<IBackgroundImageService, BackgroundImageService>();
            ContainerRegistration.Register<ITrackingService, TrackingService>();
            ContainerRegistration.Register<IPushNotificationService, PushNotificationService>();
            ContainerRegistration.Register<IAppSettingsService, AppSettingsService>();
            ContainerRegistration.Register<IUserSettingsService, UserSettingsService>();
            ContainerRegistration.Register<IUserService, UserService>();
            ContainerRegistration.Register<ITextService, TextService>();
            ContainerRegistration.Register<ICategoryService, CategoryService>();
            ContainerRegistration.Register<IProductService, ProductService>();
            ContainerRegistration.Register<ISearchService, SearchService>();
            ContainerRegistration.Register<ICalculatorService, CalculatorService>();
            ContainerRegistration.Register<IBasketService, BasketService>();
            ContainerRegistration.Register<IWishListService, WishListService>();
        }
    }
}
