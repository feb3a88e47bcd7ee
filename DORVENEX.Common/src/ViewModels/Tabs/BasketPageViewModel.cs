/*
 * Drives the basket tab by loading the basket through the basket service and applying each result
 * in UpdateBasketInformation. Loads, item removals, quantity changes, clearing and checkout all
 * send their resulting Basket back through that callback, which replaces Products and raises
 * change notifications on the main thread. When logged out, an empty Basket is applied directly
 * instead of calling the service. IsEmpty and BasketLoaded are also set from the shared
 * ApplicationStateModel basket count, both on change events and after each update. A user-change
 * message triggers Reload, so logging in or out refreshes the page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.ViewModels.Controls;
using DORVENEX.Common.Utils;
using System.Collections.Generic;
using DORVENEX.Common.Strings;
using Xamarin.Forms;
using DORVENEX.Common.Models.Tracking;

namespace DORVENEX.Common.ViewModels.Tabs
{
	/// <summary>
	/// Basket page view model.
	/// </summary>
	public class BasketPageViewModel : BaseViewModel<object>, IProductEditHost
	{
		#region Public properties
		public ICommand LogInCommand { get; private set; }

		public ICommand EditCommand { get; private set; }

		public ICommand GoToCheckoutCommand { get; private set; }

		public ICommand GoToProductsCommand { get; private set; }


		public string EditButtonText => Strings.Resources.EditButtonText;

		public bool DisplayProductDetailsPageModally { get { return false; } }

		#endregion

		#region Public properties

		public bool IsEmpty { get; private set; }

		public bool BasketLoaded { get; private set; }

		public bool IsLoggedIn => _basketService.IsLoggedIn();

		/// <summary>
		/// True only when the count-based IsEmpty is false and a user is logged in. It is
		/// re-announced together with the other derived properties after each basket update.
		/// </summary>
		public bool IsEditButtonVisible
		{
			get { return !IsEmpty && IsLoggedIn; }
		}
		/// <summary>
		/// A logged-out user gets the model whose button runs LogInCommand; a logged-in user gets
		/// the one that opens the products tab.
		/// </summary>
		public NoDataViewModel NoDataModel
		{
			get
			{
				return !IsLoggedIn ? _noDataNotLoggedModel : _noDataEmptyModel;
			}
		}

		/// <summary>
		/// For example, logged in with Total 12.50 and three products uses the logged-in plural
		/// text with 3. Logged in with Total 0 and one product uses the plain singular text. Logged
		/// in with a positive Total but null Products skips the else branch and reaches the
		/// zero-count line.
		/// </summary>
		public string HeaderText
		{
			get
			{
				if (IsLoggedIn && Total > decimal.Zero)
				{
					if (Products != null)
					{
						return string.Format(Products.Count == 1 ? Resources.Basket_OneArticleLoggedIn : Resources.Basket_ManyArticlesLoggedIn, Products.Count);
					}
				}
				else if (Products != null)
				{
					return string.Format(Products.Count == 1 ? Resources.OneArticle : Resources.ManyArticles, Products.Count);
				}

				return string.Format(Resources.ManyArticles, 0);
			}
		}

		/// <summary>
		/// Zero whenever logged out, even if an earlier basket is still held, and zero before any
		/// basket has been received.
		/// </summary>
		public decimal Total => IsLoggedIn ? _basket?.Total ?? decimal.Zero : decimal.Zero;

		public ObservableCollection<Product> Products
		{
			get { return _products; }
			private set { SetProperty(ref _products, value); }
		}

		public ProductPopUpViewTypes PopUpViewType => ProductPopUpViewTypes.BasketPopUp;

		public ProductInfoViewType ProductInfoViewType
		{
			get { return ProductInfoViewType.Basket; }
		}

		public ProductEditViewModel ProductEdit => _productEditViewModel;

		public bool UseCustomEditAction(Product product)
		{
			return false;
		}

		public Task CustomEditAction(Product product)
		{
			return null;
		}

		public int? MinOrderQuantity { get; }
		#endregion

		#region BaseViewModel overrides
		/// <summary>
		/// The third Get argument is true only when the previous navigation target was the checkout
		/// page.
		/// </summary>
		public override async Task Reload()
		{
			if (IsLoggedIn)
			{
				await BusyAction(() => _basketService.Get(UpdateBasketInformation, false, NavigationHelper.PreviousTarget == NavigationTarget.BasketCheckout));
			}
			else
			{
				await UpdateBasketInformation(new Basket());
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// The action data must hold a boxed int for quantity changes, or the unboxing cast throws.
		/// Action types other than removal and quantity change are ignored.
		/// </summary>
		public async Task ProductEditAction(ProductEditActionParam productEditActionParam)
		{
			switch (productEditActionParam.ActionType)
			{
				case ProductEditActionType.Removed:
					await BusyAction(() => _basketService.Remove(productEditActionParam.Product, UpdateBasketInformation));
					break;
				case ProductEditActionType.QuantityChanged:
					var quantity = (int)productEditActionParam.ActionData;
					await BusyAction(() => _basketService.ChangeQuantity(productEditActionParam.Product, quantity, UpdateBasketInformation));
					break;
				default:
					break;
			}
		}

		#endregion

		#region Protected methods
		/// <summary>
		/// Returns early while busy, so appearing during a running operation starts no second load.
		/// </summary>
		protected async override void DoOnAppearing()
		{
			base.DoOnAppearing();
			if (IsBusy)
			{
				return;
			}

			if (IsLoggedIn)
			{
				// add spinner when basket loaded and some products are in it
				if (Products == null || !Products.Any())
				{
					// The list is empty but the shared count says items exist, so BasketLoaded is
					// cleared and busy is signalled before fetching, to show progress instead of
					// the empty view.
					if (ApplicationStateModel.Instance.BasketCount != 0)
					{
						BasketLoaded = false;
						OnPropertyChanged(nameof(BasketLoaded));
						NotifyBusy();
					}
				}

				await BusyAction(() => _basketService.Get(UpdateBasketInformation, false, NavigationHelper.PreviousTarget == NavigationTarget.BasketCheckout));
			}
			else
			{
				await UpdateBasketInformation(new Basket());
			}
		}

		protected override void AttachEvents()
		{
			base.AttachEvents();
			// Unsubscribed with the same sender type, argument type and key in DetachEvents. The
			// pair must match for the subscription to be removed.
			MessagingCenter.Subscribe<IUserService, bool>(this, "CurrentUserChangedMessageKey", OnCurrentUserChanged);
		}

		protected override void DetachEvents()
		{
			base.DetachEvents();
			MessagingCenter.Unsubscribe<IUserService, bool>(this, "CurrentUserChangedMessageKey");
		}
		#endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="DORVENEX.Common.ViewModels.Tabs.BasketPageViewModel"/> class.
		/// </summary>
		/// <param name="dialogService">Dialog service.</param>
		/// <param name="popupService">Popup service.</param>
		/// <param name="navigationService">Navigation service.</param>
		/// <param name="basketService">Basket service.</param>
		/// <param name="trackingService">Tracking service.</param>
		/// <param name="productEditViewModel">ProductEdit view model.</param>
		/// <param name="errorService">Error service.</param>
		public BasketPageViewModel(IDialogService dialogService, IPopupService popupService,
			INavigationService navigationService, IBasketService basketService,
			ITrackingService trackingService,
			ProductEditViewModel productEditViewModel, IErrorService errorService)
			: base(navigationService)
		{
			_dialogService = dialogService;
			_popupService = popupService;
			_basketService = basketService;
			_trackingService = trackingService;
			_productEditViewModel = productEditViewModel;
			_errorService = errorService;
			// Registers this page as the edit host, so product edits come back through
			// ProductEditAction.
			_productEditViewModel.SetHost(this);

			IsEmpty = false;
			BasketLoaded = false;
			Products = new ObservableCollection<Product>();

			LogInCommand = CommandFactory.Instance.Create(() => LogInAction());
			// Checkout can run only while logged in and is gated by the checkout privilege.
			GoToCheckoutCommand = CommandFactory.Instance.Create(() => GoToCheckout(), () => IsLoggedIn, executeOnPrivilege: PrivilegeType.Checkout);
			GoToProductsCommand = CommandFactory.Instance.Create(() => DisplayTab(TabType.Products));
			// Its can-execute state is refreshed in UpdateProductsRelatedProperties after every
			// basket update.
			EditCommand = CommandFactory.Instance.Create(() => DisplayEditOptions(), () => IsLoggedIn && !IsEmpty, executeOnPrivilege: PrivilegeType.Basket);

			Title = Strings.Resources.BasketPageTitle;

			// Both models take commands created above, so the commands must be assigned before
			// this point.
			_noDataEmptyModel = new NoDataViewModel
			{
				Image = "basket_empty",
				Title = Strings.Resources.BasketEmptyTitle,
				Message = Strings.Resources.BasketEmptyMessage,
				ButtonText = Strings.Resources.BasketGoToProductsButtonTitle,
				Command = GoToProductsCommand,
			};
			_noDataNotLoggedModel = new NoDataViewModel
			{
				Image = "basket_empty",
				Title = Strings.Resources.BasketEmptyNotLoggedInTitle,
				Message = Strings.Resources.BasketEmptyNotLoggedInMessage,
				ButtonText = Strings.Resources.BasketLoginButtonText,
				Command = LogInCommand,
			};

			// BasketPage is loaded at app start
			// at this point basketcount is 0, even for logged in users
			ApplicationStateModel.Instance.PropertyChanged += (sender, e) =>
			{
				// An update to the shared basket count sets BasketLoaded to the inverse of
				// IsEmpty. For example, a count of 0 gives IsEmpty true and BasketLoaded false.
				if (e.PropertyName == nameof(ApplicationStateModel.BasketCount))
				{
					IsEmpty = ApplicationStateModel.Instance.BasketCount == 0;
					OnPropertyChanged(nameof(IsEmpty));

					BasketLoaded = !IsEmpty;
					OnPropertyChanged(nameof(BasketLoaded));
				}
			};
		}

		#region Private fields
		private readonly IDialogService _dialogService;
		private readonly IPopupService _popupService;
		private readonly IBasketService _basketService;
		private readonly ITrackingService _trackingService;
		private readonly ProductEditViewModel _productEditViewModel;
		private readonly IErrorService _errorService;

		/// <summary>
		/// The last basket received from the service, or null until the first update.
		/// </summary>
		private Basket _basket;
		private ObservableCollection<Product> _products;
		private NoDataViewModel _noDataEmptyModel;
		private NoDataViewModel _noDataNotLoggedModel;
		#endregion

		#region Private helpers
		/// <summary>
		/// Fetches a fresh basket with different flags than a normal load. NavigateToCheckOut
		/// applies that basket before opening checkout.
		/// </summary>
		private async Task GoToCheckout()
		{
			await BusyAction(() => _basketService.Get(NavigateToCheckOut, true, false));
		}

		private async Task NavigateToCheckOut(Basket basket)
		{
			await UpdateBasketInformation(basket);
			// The checkout modal receives the checkout URL of the basket just fetched.
			await NavigationService.NavigateToModal(NavigationTarget.BasketCheckout, parameter: basket.CheckoutUrl);
		}

		/// <summary>
		/// Replaces the whole Products collection rather than changing it in place, and the derived
		/// properties follow asynchronously on the main thread. The returned disclaimer task lets
		/// awaiting callers finish only after the disclaimer step.
		/// </summary>
		private Task UpdateBasketInformation(Basket basket)
		{
			_basket = basket;
			Products = new ObservableCollection<Product>(_basket.Products);
			UpdateProductsRelatedProperties();
			NotifyDone();

			// Track checkout procedure if the user came back from there
			if (NavigationHelper.PreviousTarget == NavigationTarget.BasketCheckout)
			{
				_trackingService.Track(GetCheckoutTrackingData());
			}

			return _basketService.ShowDisclaimer();
		}

		/// <summary>
		/// Products still present after returning from checkout are recorded as a close without
		/// payment. An empty basket is recorded as a close after successful payment.
		/// </summary>
		private TrackingData GetCheckoutTrackingData()
		{
			return Products.Count != 0
				? new CheckoutTarckingData { CloseCheckoutWithoutPayment = 1 }
				: new CheckoutTarckingData { CloseCheckoutAfterSuccessPayment = 1 };
		}

		/// <summary>
		/// BasketLoaded comes from the current Products contents, while IsEmpty comes from the
		/// shared count, so the two are set from different sources.
		/// </summary>
		private void UpdateProductsRelatedProperties()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				BasketLoaded = Products != null && Products.Any();
				IsEmpty = ApplicationStateModel.Instance.BasketCount == 0;

				// simply notify all data which can change at once
				OnPropertyChanged(nameof(IsLoggedIn));
				OnPropertyChanged(nameof(Products));
				OnPropertyChanged(nameof(IsEmpty));
				OnPropertyChanged(nameof(BasketLoaded));
				OnPropertyChanged(nameof(HeaderText));
				OnPropertyChanged(nameof(Total));
				OnPropertyChanged(nameof(NoDataModel));
				OnPropertyChanged(nameof(IsEditButtonVisible));
				(EditCommand as IRelayCommand)?.RaiseCanExecuteChanged();
			});
		}

		/// <summary>
		/// The login flag from the message is ignored. Reload checks IsLoggedIn itself.
		/// </summary>
		private void OnCurrentUserChanged(IUserService userService, bool isloggedIn)
		{
			Reload();
		}

		private Task LogInAction()
		{
			return _basketService.LogIn();
		}

		/// <summary>
		/// The only option is remove all. A cancelled or empty answer does nothing.
		/// </summary>
		private async Task DisplayEditOptions()
		{
			var buttons = new List<string>
			{
				Resources.Button_RemoveAllText,
			};
			string answer = await _dialogService.DisplayActionSheet(Resources.BasketPageTitle, buttons.ToArray());
			if (!string.IsNullOrEmpty(answer))
			{
				int index = buttons.IndexOf(answer);
				if (index == 0)
				{
					await RemoveAllProducts();
				}
			}
		}

		/// <summary>
		/// Asks for confirmation first. The basket is cleared only on a positive answer, and the
		/// emptied basket is then applied through the usual callback.
		/// </summary>
		private async Task RemoveAllProducts()
		{
			bool shouldRemove = await _dialogService.RemoveAll(Resources.Basket_RemoveAllProducts);
			if (shouldRemove)
			{
				await BusyAction(() => _basketService.Clear(UpdateBasketInformation));
			}
		}
		#endregion
	}
}
