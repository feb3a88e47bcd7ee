/*
 * Backs a product detail page whose web view shows product pages. A product URL becomes the
 * current Url, either as the initial parameter on appearing or whenever the web view starts
 * navigating to a product link. The Url setter then looks up the product through the REST data
 * source and maps it to a Product. The basket and wishlist commands stay disabled until that
 * lookup succeeds, and they are re-checked whenever the busy state changes. Adding to the basket
 * goes through a quantity popup whose confirm action adds a copy of the product with the chosen
 * quantity.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Base.Enums;
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.ViewModels.Popups;
using DORVENEX.Common.Utils;
using DORVENEX.Common.Models.Mappers;
using DORVENEX.Common.Models.Tracking;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Popups;
using DORVENEX.Common.Models;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels
{
    public class ProductDetailPageViewModel : BaseWebViewViewModel<string>
    {
        /// <summary>
        /// Sent as the pin-button source in wishlist tracking, so analytics can tell that the
        /// wishlist add came from this page.
        /// </summary>
        private const string SourcePageName = "ProductDetails";

        private readonly IRestAppProductData _restAppProductData;
        private readonly IWishListService _wishListService;
        private readonly IBasketService _basketService;
        private readonly Interfaces.Services.IPopupService _popupService;
        private readonly Interfaces.Services.ITrackingService _trackingService;

        /// <summary>
        /// Stays null until a lookup succeeds, and is reset to null at the start of every Url
        /// change, so both commands refuse to run while a product is loading or after a failed
        /// lookup.
        /// </summary>
        private Product _product;

        public ProductDetailPageViewModel(
            IRestAppProductData restAppProductData,
            Interfaces.Services.INavigationService navigationService,
            Interfaces.Services.IDialogService dialogService,
            IBasketService basketService,
            IWishListService wishListService,
            Interfaces.Services.IPopupService popupService,
            Interfaces.Services.ITrackingService trackingService) : base(navigationService, dialogService)
        {
            _restAppProductData = restAppProductData;
            _wishListService = wishListService;
            _basketService = basketService;
            _popupService = popupService;
            _trackingService = trackingService;

            Title = Strings.Resources.ProductDetailsPageTitle;
            // The can-execute predicates read _product and IsBusy. They are re-evaluated through
            // OnIsBusyChanged rather than on every property change.
            AddToBasketCommand = CommandFactory.Instance.Create(
                AddToBasketAction,
                AllowAddToBasket,
                PrivilegeType.Basket);
            AddToWishListCommand = CommandFactory.Instance.Create(
                AddToWishListAction,
                AllowAddWishList,
                PrivilegeType.Login);
        }
        
        #region Properties

        private bool _isInWishlist;
        public bool IsInWishlist
        {
            get { return _isInWishlist; }
            set { SetProperty(ref _isInWishlist, value); }
        }

        private bool _addToBasketButtonVisibility;
        public bool AddToBasketButtonVisibility
        {
            get { return _addToBasketButtonVisibility; }
            set { SetProperty(ref _addToBasketButtonVisibility, value); }
        }

        public ICommand AddToBasketCommand { get; private set; }
        public ICommand AddToWishListCommand { get; private set; }

        #endregion //Properties

        /// <summary>
        /// Makes the basket button visible once the page finishes loading. OnUrlChanged hides it
        /// again for each new URL, so after a failed load it stays hidden.
        /// </summary>
        protected override void OnFinishedLoading()
        {
            base.OnFinishedLoading();
            AddToBasketButtonVisibility = true;
        }

        protected override void DoOnAppearing()
        {
            base.DoOnAppearing();

            // Only an empty Url is filled from the parameter. A Url reached by browsing inside the
            // web view is kept when the page appears again.
            if (string.IsNullOrEmpty(Url))
            {
                // this will lead to reload of the same product
                Url = Parameter;
            }
        }

        /// <summary>
        /// Initial setup of the ViewModel. Optional parameter passed from outside
        /// </summary>
        /// <param name="parameter">Optional parameter</param>
        protected override void OnInitialize(string parameter)
        {
            base.OnInitialize(parameter);
        }


        //Override this method when some action needs to be performed after the Url changes
        protected override async void OnUrlChanged()
        {
            // Runs from the Url setter, so it fires both for the initial parameter and for product
            // links followed in the web view.
            base.OnUrlChanged();

            AddToBasketButtonVisibility = false;

            await BusyAction(async () =>
            {
                // Try to find the product
                _product = null;

                if (!string.IsNullOrEmpty(Url))
                {
                    var apiProduct = await _restAppProductData.GetProductDataByUrl(Url);
                    if (apiProduct == null)
                    {
                        // When no product matches the URL, the user is told and _product stays
                        // null, which keeps both commands disabled.
                        await DialogService.ShowMessage(
                            Strings.Resources.ProductDetailsInvalidProductUrl);
                        return;
                    }

                    _product = ProductMapper.Map(apiProduct);
                }
            });
        }

        #region Overrides of BaseWebViewViewModel


        protected override void OnIsBusyChanged(bool value)
        {
            base.OnIsBusyChanged(value);

            // The busy state may change off the UI thread, so the can-execute refresh is
            // marshalled to the main thread. Only commands implementing IRelayCommand get the
            // refresh.
            Device.BeginInvokeOnMainThread(() =>
            {
                (AddToBasketCommand as IRelayCommand)?.RaiseCanExecuteChanged();
                (AddToWishListCommand as IRelayCommand)?.RaiseCanExecuteChanged();
            });
        }

        // Called right before navigation to a page in WebView starts
        protected override async void OnNavigating(WebNavigatingEventArgs e)
        {
            base.OnNavigating(e);
            
            // Links that are not product URLs load without touching Url, so the previously loaded
            // product stays the current one.
            if (UrlHelper.IsProductUrl(e.Url))
            {
                // New Url needs to be set first to trigger refreshing of the Model
                Url = e.Url;
            }
        }

        #endregion

        #region Private Methods

        private bool AllowAddToBasket()
        {
            // Needs a loaded product, no busy work, and a product that allows basket adds. For
            // example, a loaded product with CanAddToBasket false keeps the command disabled.
            return _product != null && !IsBusy && _product.CanAddToBasket;
        }

        private bool AllowAddWishList()
        {
            // Unlike the basket check, this does not depend on CanAddToBasket, so unavailable
            // products can still be pinned.
            return _product != null && !IsBusy;
        }

        private async Task AddToWishListAction()
        {
            _trackingService.Track(new WishlistTrackingData
            {
                PinButtonSource = SourcePageName
            });

            await _wishListService.AddToWishList(_product);
        }

        private async Task AddToBasketAction()
        {

            // Can add product to basket
            if (_product.CanAddToBasket)
            {
                // The popup starts from the product's current quantity, with its minimum order
                // quantity as the lower bound.
                var editViewModel = new EditProductViewModel(DialogService)
                {
                    PopUpViewType = ProductPopUpViewTypes.ProductDetailPopUp,
                    ProductInfoViewType = ProductInfoViewType.PopUp,
                    ConfirmCommand = CommandFactory.Instance.Create<EditProductViewModel>(
                        async (param) =>
                        {
                            await _popupService.HidePopup();
                            // The chosen quantity is set on a clone, so _product keeps its own
                            // quantity. The popup is hidden before the basket call.
                            var product = param.Product.Clone();
                            product.Quantity = param.Quantity;
                            await _basketService.AddToBasket(product);
                        }),
                    Quantity = _product.Quantity,
                    MinValue = _product.MinOrderQuantity,
                    Product = _product
                };

                // Marks the product as being edited while the popup is open. The callback passed
                // to ShowPopup sets it back to false.
                _product.IsQuantityChanging = true;

                // Open edit popup
                await _popupService.ShowPopup(
                    PopupType.EditProductQuantity,
                    editViewModel,
                    () => _product.IsQuantityChanging = false);
            }
            else
            {
                // Shown when the product cannot be added to the basket, reusing the scanner's "not
                // available" text.
                await DialogService.ShowMessage(
                    Strings.Resources.ScannerProductNotAvailable);
            }
        }

        #endregion //Private Methods
    }
}
