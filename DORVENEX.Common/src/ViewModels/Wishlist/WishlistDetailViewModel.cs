/*
 * Drives the screen for one wishlist. It loads the wishlist's products from the wishlist service
 * into an observable collection and lets the user toggle edit mode, remove items, change
 * quantities, and add one product or all products to the basket. It registers itself as host of
 * the injected ProductEditViewModel and implements the IProductEditHost members that serve it.
 * Loads and edits return through WishlistLoaded, which swaps in a new Products collection and
 * moves the CollectionChanged handler onto it. ProductsChanged recomputes the empty and loaded
 * flags and command states on the main thread after collection or busy-state changes.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Models.Tracking;
using DORVENEX.Common.Utils;
using DORVENEX.Common.ViewModels.Controls;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Strings;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels.Wishlist
{
    public class WishlistDetailViewModel : BaseViewModel<Models.Wishlist>, IProductEditHost
    {
        #region private fields

        private ObservableCollection<Product> _products;
        private readonly IWishListService _wishlistService;
        private readonly IBasketService _basketService;
        private readonly ITrackingService _trackingService;
        private readonly IPrivilegeService _privilegeService;
        private readonly ProductEditViewModel _productEditViewModel;
        private bool _isInEdit;
        #endregion

        /// <summary>
        /// A constant 0, never null, whatever the products are.
        /// </summary>
        public int? MinOrderQuantity => 0;

        public WishlistDetailViewModel(
            INavigationService navigationService,
            IPrivilegeService privilegeService,
            IWishListService wishlistService,
            IBasketService basketService,
            ITrackingService trackingService,
            ProductEditViewModel productEditViewModel)
                : base(navigationService)
        {
            _wishlistService = wishlistService;
            _basketService = basketService;
            _trackingService = trackingService;
            _privilegeService = privilegeService;

            _productEditViewModel = productEditViewModel;

            // Done in the constructor, so the edit view model has its host before any product
            // action can run.
            _productEditViewModel.SetHost(this);

            IsEmpty = false;
            ProductsLoaded = false;

            // Add-all is gated by AllowAddToBasket and given the Basket privilege type; its
            // enabled state is refreshed from ProductsChanged.
            AddAllToBasketCommand = CommandFactory.Instance.Create(AddAllToBasketAction, AllowAddToBasket,PrivilegeType.Basket);
            EditCommand = CommandFactory.Instance.Create(() => { IsInEdit = !IsInEdit; });
            GoToProductsCommand = CommandFactory.Instance.Create(() => { DisplayTab(TabType.Products); });

            NoDataModel = new NoDataViewModel
            {
                Image = "whishlist_empty",
                Title = Resources.WishlistEmptyTitle,
                Message = Resources.WishlistEmptyMessage,
                ButtonText = Resources.WishlistGoToProductsButtonTitle,
                Command = GoToProductsCommand
            };
        }

        #region public fields

        public ICommand AddAllToBasketCommand { get; private set; }

        public ICommand EditCommand { get; private set; }

        public ICommand GoToProductsCommand { get; private set; }

        /// <summary>
        /// The singular text is used only for exactly one product, and a null collection counts as
        /// 0; so 0 or 5 products use ManyArticles with that count.
        /// </summary>
        public string ViewHeader 
            => string.Format(Products != null && Products.Count == 1 ? Resources.OneArticle : Resources.ManyArticles, Products != null ? Products.Count : 0);

        public NoDataViewModel NoDataModel { get; }

        /// <summary>
        /// Product options show in edit mode, or outside it when the user holds the Basket
        /// privilege.
        /// </summary>
        public bool CanShowProductOptions => IsInEdit || _privilegeService.Check(PrivilegeType.Basket);

        public bool IsEmpty { get; private set; }

        public bool ProductsLoaded { get; private set; }

        public bool DisplayProductDetailsPageModally => false;

        public ProductEditViewModel ProductEdit => _productEditViewModel;
        public ObservableCollection<Product> Products
        {
            get
            {
                return _products;
            }
            private set
            {
                SetProperty(ref _products, value);
            }
        }

        public ProductPopUpViewTypes PopUpViewType => ProductPopUpViewTypes.BasketPopUp;

        public ProductInfoViewType ProductInfoViewType=>ProductInfoViewType.WishList;

        public string EditButtonText => IsInEdit ? Resources.DoneButtonText : Resources.EditButtonText;

        public bool IsEditButtonVisible => ProductsLoaded;

        public bool IsInEdit
        {
            get
            {
                return _isInEdit;
            }
            set
            {
                // EditButtonText and CanShowProductOptions both derive from IsInEdit, so they are
                // raised with it.
                SetProperty(ref _isInEdit, value);
                OnPropertyChanged(nameof(EditButtonText));
                OnPropertyChanged(nameof(CanShowProductOptions));
            }
        }

        public bool UseCustomEditAction(Product product)
        {            
            // Outside edit mode this returns true, and CustomEditAction adds the product to the
            // basket; in edit mode it returns false.
            return !IsInEdit;
        }

        public Task CustomEditAction(Product product)
        {
            return AddToBasketAction(product);
        }

        public async Task ProductEditAction(ProductEditActionParam productEditActionParam)
        {
            // Removal and quantity change both pass WishlistLoaded as the callback, so the list is
            // rebuilt from the wishlist the service returns. Any other action type is ignored.
            switch (productEditActionParam.ActionType)
            {
                case ProductEditActionType.Removed:
                    await BusyAction(() => _wishlistService.RemoveFromWishList(Parameter, productEditActionParam.Product, WishlistLoaded));
                    break;

                case ProductEditActionType.QuantityChanged:
                    // ActionData must hold a boxed int for this action type. The product's
                    // quantity is set locally before the service call.
                    var quantity = (int)productEditActionParam.ActionData;
                    productEditActionParam.Product.Quantity = quantity;
                    await BusyAction(() => _wishlistService.ChangeQuantity(Parameter, productEditActionParam.Product, quantity, WishlistLoaded));
                    break;
            }

        }

        #endregion

        public override async Task Reload()
        {
            // The base reload runs first, then the products of the current Parameter are fetched
            // again.
            await base.Reload();
            await LoadProducts(Parameter);
        }

        protected override void OnInitialize(Models.Wishlist parameter)
        {
            base.OnInitialize(parameter);

            // The wishlist name becomes the screen title, which AddAllToBasketAction later passes
            // to tracking.
            Title = parameter.Name;
        }

        protected override async void DoOnAppearing()
        {
            base.DoOnAppearing();

            // A logged-out user is sent back without loading; otherwise the products are reloaded
            // every time the page appears.
            if (!_wishlistService.IsLoggedIn())
            {
                await NavigationService.GoBack();
                return;
                
            }

            await LoadProducts(Parameter);
        }

        protected override void AttachEvents()
        {
            base.AttachEvents();

            _wishlistService.WishListsChanged += OnWishListsChanged;

            // Products is null until the first load, so this hook is conditional; WishlistLoaded
            // attaches the handler to each new collection.
            if (Products != null)
                Products.CollectionChanged += Products_CollectionChanged;
        }

        protected override void DetachEvents()
        {
            base.DetachEvents();

            _wishlistService.WishListsChanged -= OnWishListsChanged;

            if (Products != null)
                Products.CollectionChanged -= Products_CollectionChanged;
        }

        protected override void OnIsBusyChanged(bool value)
        {
            base.OnIsBusyChanged(value);

            // IsEmpty and ProductsLoaded both depend on IsBusy, so every busy change recomputes
            // them.
            ProductsChanged();
        }

        #region handlers

        private void Products_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ProductsChanged();
        }

        private void OnWishListsChanged(object sender, EventArgs e)
        {
            // Not awaited; any change to the user's wishlists refetches this one.
            LoadProducts(Parameter);
        }

        #endregion

        #region private methods

        private Task LoadProducts(Models.Wishlist wishlist)
        {
            // Paired with the NotifyDone call at the start of WishlistLoaded, which brackets the
            // load.
            NotifyBusy();
            return BusyAction(() => _wishlistService.GetWishlist(wishlist.WishlistId, WishlistLoaded));
        }

        private Task WishlistLoaded(Models.Wishlist wishlist)
        {
            NotifyDone();
            // A null wishlist leaves Products as it was; the completed task lets callers continue
            // normally.
            if (wishlist == null)
                return Task.FromResult(false);

            return Task.Run(() =>
            {
                // The handler moves from the old collection to the new one, so the old collection
                // can no longer trigger ProductsChanged.
                if (Products != null)
                    Products.CollectionChanged -= Products_CollectionChanged;

                // ObservableCollection copies the items from wishlist.Products, so later changes
                // to this collection do not alter the loaded model's list.
                Products = new ObservableCollection<Product>(wishlist.Products);

                Products.CollectionChanged += Products_CollectionChanged;
            });
        }

        private Task AddToBasketAction(Product product)
        {
            return BusyAction(() => _basketService.AddToBasket(product));
        }

        private Task AddAllToBasketAction()
        {
            // The tracking call happens before the add, so it is recorded even if the add then
            // fails.
            _trackingService.Track(new WishlistTrackingData { NameOfListAfterAddToBasketClicked = Title });

            return BusyAction(() => _basketService.AddToBasket(Products));
        }

        private bool AllowAddToBasket()
        {
            // Enabled only when there is at least one product, no busy work, and at least one
            // product with CanAddToBasket; three products none of which can be added give false.
            return Products != null && Products.Count > 0 && !IsBusy && Products.Any(p => p.CanAddToBasket);
        }

        private void ProductsChanged()
        {
            // Runs on the main thread whichever thread raised the triggering collection or busy
            // event, so notifications and CanExecute refreshes reach the UI from there.
            Device.BeginInvokeOnMainThread(() =>
            {
                // While busy, both flags are false, so neither the empty panel nor the loaded
                // state shows during a load; when not busy with 0 products, IsEmpty is true and
                // ProductsLoaded is false.
                IsEmpty = !IsBusy && (Products == null || !Products.Any());
                ProductsLoaded = !IsBusy && !IsEmpty;

                OnPropertyChanged(nameof(ViewHeader));
                OnPropertyChanged(nameof(IsEmpty));
                OnPropertyChanged(nameof(ProductsLoaded));
                OnPropertyChanged(nameof(IsEditButtonVisible));

                (AddAllToBasketCommand as IRelayCommand)?.RaiseCanExecuteChanged();
                (EditCommand as IRelayCommand)?.RaiseCanExecuteChanged();
                (GoToProductsCommand as IRelayCommand)?.RaiseCanExecuteChanged();
            });
        }

        #endregion
    }
}
