/*
 * Result screen of the calculator. It asks the calculator service for products matching the
 * category and person count in its parameter and keeps them in an observable collection. From
 * there the user can add the whole list to the basket or the wishlist. It also hosts a product
 * edit view model, applies quantity changes reported to it and confirms them with a toast.
 * Collection and busy-state changes refresh the header text and re-evaluate both commands on the
 * main thread. Reload recalculates the list, but the disclaimer is fetched only while it is still
 * missing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Base.Enums;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Models.Tracking;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels.Calc
{
	public class ResultViewModel : BaseViewModel<CalculatorCategoryToCalculate>, IProductEditHost
	{
		/// <summary>
		/// Source page name sent with the wishlist tracking event.
		/// </summary>
		private const string SourcePageName = "CalculatorResult";

		private readonly ICalculatorService _calculatorService;
		private readonly IBasketService _basketService;
		private readonly IWishListService _wishListService;
		private readonly IDialogService _dialogService;
		private readonly ITrackingService _trackingService;
		private readonly ProductEditViewModel _productEditViewModel;

		private ObservableCollection<Product> _products;
		private string _calculatorProductsDisclaimer;

		public ResultViewModel(INavigationService navigationService, ICalculatorService calculatorService, IBasketService basketService, IWishListService wishListService, IDialogService dialogService, ITrackingService trackingService, ProductEditViewModel productEditViewModel)
			: base(navigationService)
		{
			_calculatorService = calculatorService;
			_basketService = basketService;
			_wishListService = wishListService;
			_dialogService = dialogService;
			_trackingService = trackingService;
			_productEditViewModel = productEditViewModel;
			// Registers this instance as the edit view model's host; this class implements
			// IProductEditHost for that role.
			_productEditViewModel.SetHost(this);

			// Each command carries a privilege type and a can-execute check, and
			// RaiseCommandsCanExecuteChanged re-runs those checks.
			AddToBasketCommand = CommandFactory.Instance.Create(AddToBasket, AllowAddToBasket, PrivilegeType.Basket);
			AddToWishlistCommand = CommandFactory.Instance.Create(AddToWishlist, AllowAddWishList, PrivilegeType.Wishlist);
		}

		public ICommand AddToBasketCommand { get; private set; }
		public ICommand AddToWishlistCommand { get; private set; }

		public bool DisplayProductDetailsPageModally { get { return true; } }
		public ProductEditViewModel ProductEdit => _productEditViewModel;

		public ObservableCollection<Product> Products
		{
			get { return _products; }
			set
			{
				SetProperty(ref _products, value);
				// Called with null arguments so that replacing the whole collection updates the
				// header and commands the same way an item change does.
				Products_CollectionChanged(null, null);
			}
		}

		public string ViewHeader
		{
			// The singular format is used only for exactly one product. Null and an empty list
			// both use the plural format with 0, and 3 products give ManyArticles with 3.
			get { return string.Format(Products == null ? Resources.ManyArticles : Products.Count == 1 ? Resources.OneArticle : Resources.ManyArticles, Products == null ? 0 : Products.Count); }
		}

		public string CalculatorProductsDisclaimer
		{
			get { return _calculatorProductsDisclaimer; }
			set { SetProperty(ref _calculatorProductsDisclaimer, value); }
		}

		public ProductPopUpViewTypes PopUpViewType => ProductPopUpViewTypes.CalculatorPopUp;
		public ProductInfoViewType ProductInfoViewType => ProductInfoViewType.Calculator;

		protected override async void OnInitialize(CalculatorCategoryToCalculate parameter)
		{
			base.OnInitialize(parameter);

			await Calculate();
		}


		public bool UseCustomEditAction(Product product)
		{
			return false;
		}

		public Task CustomEditAction(Product product)
		{
			return null;
		}

		public int? MinOrderQuantity { get; }

		public Task ProductEditAction(ProductEditActionParam productEditActionParam)
		{
			if (productEditActionParam.ActionType == ProductEditActionType.QuantityChanged)
			{
				// For quantity changes ActionData is cast to int. Other action types change
				// nothing, and the returned task still completes with true.
				int newQuantity = (int)productEditActionParam.ActionData;
				productEditActionParam.Product.Quantity = newQuantity;
				_dialogService.ShowToast(string.Format(Resources.Basket_QuantityChangedFormat, productEditActionParam.Product.Name));
			}
			return Task.FromResult(true);
		}

		public override async Task Reload()
		{
			await base.Reload();
			await Calculate();
		}

		private async Task Calculate()
		{
			await BusyAction(async () =>
			{
				// Unsubscribing from the old collection before replacing it keeps the handler off
				// lists that are no longer shown.
				if (Products != null)
				{
					Products.CollectionChanged -= Products_CollectionChanged;
				}
				// Assigning Products already refreshes the header and commands once through the
				// setter. The handler attached next covers later item changes.
				Products = new ObservableCollection<Product>(await _calculatorService.Calculate(Parameter.Category, Parameter.NumberOfPersons));
				Products.CollectionChanged += Products_CollectionChanged;
				// The disclaimer is requested only while it is still null, so once it is set a
				// Reload does not fetch the configuration again.
				if (CalculatorProductsDisclaimer == null)
				{
					var calculatorConfiguration = await _calculatorService.GetCalculatorConfiguration();
					CalculatorProductsDisclaimer = calculatorConfiguration?.CalculatorProductsDisclaimer;
				}
			});
		}

		private void Products_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged(nameof(ViewHeader));
			RaiseCommandsCanExecuteChanged();
		}

		private Task AddToBasket()
		{
			return BusyAction(() => _basketService.AddToBasket(Products));
		}

		private Task AddToWishlist()
		{
			_trackingService.Track(new WishlistTrackingData
			{
				PinButtonSource = SourcePageName
			});
			return BusyAction(() => _wishListService.AddToWishList(Products));
		}

		private bool AllowAddToBasket()
		{
			// Adding to the basket needs at least one product that can be added, while the
			// wishlist check below accepts any non-empty list. Both checks are false while busy.
			return Products != null && Products.Count > 0 && !IsBusy && Products.Any(p => p.CanAddToBasket);
		}

		private bool AllowAddWishList()
		{
			return Products != null && Products.Count > 0 && !IsBusy;
		}

		protected override void OnIsBusyChanged(bool value)
		{
			base.OnIsBusyChanged(value);
			// The busy state is part of both can-execute checks, so every change to it must
			// re-evaluate the commands.
			RaiseCommandsCanExecuteChanged();
		}

		private void RaiseCommandsCanExecuteChanged()
		{
			// Dispatched to the main thread so the command bindings update on the UI thread,
			// whichever thread raised the change.
			Device.BeginInvokeOnMainThread(() =>
			{
				(AddToBasketCommand as IRelayCommand)?.RaiseCanExecuteChanged();
				(AddToWishlistCommand as IRelayCommand)?.RaiseCanExecuteChanged();
			});
		}
	}
}
