/*
 * Keeps the current user's basket in a local repository in step with the remote basket API, and
 * reports each outcome through toasts and dialogs. Each public operation that changes or reads the
 * basket first runs EnsureBasketIsSynchronized, which fetches the remote basket through an
 * authenticated call and may ask the user, through a popup, which side should win. Only after that
 * does the requested REST call run. Its result is mapped to a Basket, written locally by
 * SaveBasketInRepository, and its product count is pushed to ApplicationStateModel. Local basket
 * rows are found by the current user's id, so a current user must be available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Models;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces.Auth;
using DORVENEX.Common.Strings;
using DORVENEX.DAL.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Models.Mappers;
using DORVENEX.Common.Popups;
using DORVENEX.Common.Utils;
using DORVENEX.Common.ViewModels.Popups;
using DORVENEX.DAL.Entities;
using Xamarin.Forms;
using Basket = DORVENEX.Common.Models.Basket;
using BasketProduct = DORVENEX.API.Models.BasketProduct;
using Product = DORVENEX.Common.Models.Product;
using TextType = DORVENEX.Common.Enums.TextType;

namespace DORVENEX.Common.Services
{
	public class BasketService : IBasketService
	{
		private readonly IUserService _userService;
		private readonly IDialogService _dialogService;
		private readonly IUserSettingsService _userSettingsService;
		private readonly IRestBasketService _restBasketService;
		private readonly IRepository<BasketEntity> _basketRepository;
		private readonly IRepository<BasketProductEntity> _basketProductRepository;
		private readonly IPopupService _popupService;
		private readonly ITextService _textService;

		public BasketService(IUserService userService, IDialogService dialogService, IUserSettingsService userSettingsService, IRestBasketService restBasketService, IRepository<BasketEntity> basketRepository, IRepository<BasketProductEntity> basketProductRepository, IPopupService popupService, ITextService textService)
		{
			_userService = userService;
			_dialogService = dialogService;
			_userSettingsService = userSettingsService;
			_restBasketService = restBasketService;
			_basketRepository = basketRepository;
			_basketProductRepository = basketProductRepository;
			_popupService = popupService;
			_textService = textService;
		}

		public async Task ShowDisclaimer()
		{
			// The disclaimer appears at most once per stored setting, and only for a logged-in
			// user whose stored basket has products. The flag is set even when the info text is
			// empty and no dialog is shown.
			if (IsLoggedIn() && GetNumberOfProductsInBasket() > 0 && !_userSettingsService.IsBasketDisclaimerShown)
			{
				var basketInfo = string.Join(Environment.NewLine, _textService.Get(TextType.BasketInfo));
				if (!string.IsNullOrEmpty(basketInfo))
					await _dialogService.ShowMessage(basketInfo, Resources.NoteHeader);
				_userSettingsService.IsBasketDisclaimerShown = true;
			}
		}

		public bool IsLoggedIn()
		{
			return _userService.IsLoggedIn;
		}

		public async Task LogIn()
		{
			// EnsureAuth is given an action that does nothing but return true, so the only effect
			// is to bring the user through authentication.
			await _userService.EnsureAuth(() => Task.FromResult(true));
		}

		public Task AddToBasket(IEnumerable<Product> products, Func<Basket, Task> callback = null)
		{
			var authCall = _userService.CreateAuthCall<BasketData>();
			// Callback receives the REST result. It runs whether or not the add succeeded, and the
			// caller's callback gets the mapped basket in both cases.
			authCall.Callback = basketData =>
			{
				var basket = Map(basketData);
				if (basketData.BasketStatus.IsSuccess)
				{
					SaveBasketInRepository(basket);
					// The toast wording depends on the unfiltered input count, not on how many
					// products were actually sent.
					if (products.Count() == 1)
						ShowToast(string.Format(Resources.Basket_ProductAddedFormat, products.First().Name));
					else
						ShowToast(Resources.Basket_ProductsAdded);
				}
				else if (!string.IsNullOrEmpty(basketData.BasketStatus.ErrorMessage))
					ShowToast(basketData.BasketStatus.ErrorMessage);
				return callback == null ? Task.FromResult(true) : callback(basket);
			};
			authCall.RestApiMethodNeededAuthentication = authCallData =>
			{
				// Only products with a positive quantity that are allowed in the basket are sent,
				// keyed by ProductId. If two inputs share a ProductId, ToDictionary throws.
				var productsFiltered = products.Where(p => p.Quantity > 0 && p.CanAddToBasket).ToDictionary(p => p.ProductId, p => p.Quantity);
				return _restBasketService.AddToBasket(authCallData.AccessCode, productsFiltered);
			};
			// The sync check runs first, and the add call is passed in as its continuation.
			return EnsureBasketIsSynchronized(() => _userService.EnsureAuth(authCall));
		}

		public Task AddToBasket(Product product, Func<Basket, Task> callback = null)
		{
			return AddToBasket(new[] { product }, callback);
		}

		public Task Remove(Product product, Func<Basket, Task> callback = null)
		{
			var authCall = _userService.CreateAuthCall<BasketData>();
			authCall.Callback = basketData =>
			{
				var basket = Map(basketData);
				if (basketData.BasketStatus.IsSuccess)
				{
					SaveBasketInRepository(basket);
					ShowToast(string.Format(Resources.Basket_ProductRemovedFormat, product.Name));
				}
				else if (!string.IsNullOrEmpty(basketData.BasketStatus.ErrorMessage))
					ShowToast(basketData.BasketStatus.ErrorMessage);

				return callback == null ? Task.FromResult(true) : callback(basket);
			};
			// On the remote side a product is removed by its LineItemId, not by its ProductId.
			authCall.RestApiMethodNeededAuthentication = authCallData => _restBasketService.RemoveProduct(authCallData.AccessCode, product.LineItemId);
			return EnsureBasketIsSynchronized(() => _userService.EnsureAuth(authCall));
		}

		public Task Clear(Func<Basket, Task> callback = null)
		{
			var authCall = _userService.CreateAuthCall<BasketData>();
			authCall.Callback = basketData =>
			{
				var basket = Map(basketData);
				if (basketData.BasketStatus.IsSuccess)
				{
					SaveBasketInRepository(basket);
					ShowToast(string.Format(Resources.Basket_AllProductsRemoved));
				}
				else if (!string.IsNullOrEmpty(basketData.BasketStatus.ErrorMessage))
					ShowToast(basketData.BasketStatus.ErrorMessage);
				return callback == null ? Task.FromResult(true) : callback(basket);
			};
			authCall.RestApiMethodNeededAuthentication = authCallData => _restBasketService.ClearBasket(authCallData.AccessCode);
			return EnsureBasketIsSynchronized(() => _userService.EnsureAuth(authCall));
		}

		/// <summary>
		/// Returns the local copy after syncing. When forceSynchronizeToRemote is true, the remote
		/// basket overwrites the local one without any comparison.
		/// </summary>
		public Task Get(Func<Basket, Task> callback, bool saveCheckoutUrl = false, bool forceSynchronizeToRemote = false)
		{
			return EnsureBasketIsSynchronized(() =>
			{
				// If the user has no stored row, this is a new unsaved entity, and its Id is used
				// for the product query.
				var localBasket = GetBasketEntity();
				var basketProducts = _basketProductRepository.GetAll(p => p.BasketId == localBasket.Id);
				var basket = Map(localBasket, basketProducts);
				return callback(basket);
			}, saveCheckoutUrl, forceSynchronizeToRemote);
		}

		public Task ChangeQuantity(Product product, int quantity, Func<Basket, Task> callback = null)
		{
			var authCall = _userService.CreateAuthCall<BasketData>();
			authCall.Callback = basketData =>
			{
				var basket = Map(basketData);
				if (basketData.BasketStatus.IsSuccess)
				{
					SaveBasketInRepository(basket);
					// On success the caller's product object is changed in place to the new
					// quantity.
					product.Quantity = quantity;
					ShowToast(string.Format(Resources.Basket_QuantityChangedFormat, product.Name));
				}
				else if (!string.IsNullOrEmpty(basketData.BasketStatus.ErrorMessage))
					ShowToast(basketData.BasketStatus.ErrorMessage);

				return callback == null ? Task.FromResult(true) : callback(basket);
			};
			authCall.RestApiMethodNeededAuthentication = authCallData => _restBasketService.EditProductQuantity(authCallData.AccessCode, product.LineItemId, quantity);
			return EnsureBasketIsSynchronized(() => _userService.EnsureAuth(authCall));
		}

		public int GetBasketQuantity()
		{
			return GetNumberOfProductsInBasket();
		}

		/// <summary>
		/// The count is read from the stored basket row. If no row exists, it comes from a freshly
		/// created entity.
		/// </summary>
		private int GetNumberOfProductsInBasket()
		{
			var basketEntity = GetBasketEntity();
			return basketEntity.NumberOfProducts;
		}

		private void SendBasketQuantityChanged(int numberOfProducts)
		{
			// The shared state is assigned on the main thread, whatever thread the basket result
			// arrives on.
			Device.BeginInvokeOnMainThread(() =>
			{
				ApplicationStateModel.Instance.BasketCount = numberOfProducts;
			});
		}

		/// <summary>
		/// Brings the stored rows in line with the given basket. Example: stored A and B, new
		/// basket B and C. A is removed, B is updated in place, and C is created, all matched by
		/// ArtNumber.
		/// </summary>
		private void SaveBasketInRepository(Basket basket)
		{
			// Also writes the total, product count and checkout URL to the basket row, inserting
			// the row if it is missing.
			var basketEntity = GetBasketEntity(basket);
			var basketProducts = _basketProductRepository.GetAll(p => p.BasketId == basketEntity.Id);

			var hasRemoved = false;
			foreach (var productEntity in basketProducts)
			{
				if (!basket.Products.Exists(p => p.ArtNumber == productEntity.ArtNumber))
				{
					_basketProductRepository.Remove(productEntity);
					hasRemoved = true;
				}
			}
			// After any removals the rows are reloaded, so the matching below never touches a
			// removed entity.
			if (hasRemoved)
				basketProducts = _basketProductRepository.GetAll(p => p.BasketId == basketEntity.Id);

			foreach (var product in basket.Products)
			{
				// Products without a ProductId are never stored, although the count sent below
				// still includes them.
				if (!String.IsNullOrEmpty(product.ProductId))
				{
					var basketProduct = basketProducts.FirstOrDefault(p => p.ArtNumber == product.ArtNumber);
					if (basketProduct == null)
					{
						basketProduct = CreateBasketProduct(basketEntity, product);
						// The new row is added to the working list, so a later product with the
						// same ArtNumber updates this row instead of creating a second one.
						basketProducts.Add(basketProduct);
					}
					else
					{
						// The product's fields are mapped onto the existing entity, and prices and
						// LineItemId are then copied explicitly.
						basketProduct = product.Map(basketProduct);
						Update(basketProduct, product);
					}
					_basketProductRepository.Save(basketProduct);
				}
			}
			SendBasketQuantityChanged(basket.Products.Count);
		}

		private BasketProductEntity CreateBasketProduct(BasketEntity basketEntity, Product product)
		{
			// Mapping onto null creates a new entity, which is then linked to the basket row.
			var basketProduct = product.Map<BasketProductEntity>(null);
			basketProduct.BasketId = basketEntity.Id;
			Update(basketProduct, product);
			return basketProduct;
		}

		private void Update(BasketProductEntity basketProduct, Product product)
		{
			basketProduct.BasePrice = product.Price;
			basketProduct.TotalPrice = product.TotalPrice;
			basketProduct.LineItemId = product.LineItemId;
		}

		private Basket GetLocalBasket()
		{
			var basketEntity = GetBasketEntity();
			var basketProducts = _basketProductRepository.GetAll(p => p.BasketId == basketEntity.Id);
			return Map(basketEntity, basketProducts);
		}

		/// <summary>
		/// Returns the current user's first stored row, or a new unsaved one. The row is written
		/// only when a basket is supplied.
		/// </summary>
		private BasketEntity GetBasketEntity(Basket basket = null)
		{
			var basketEntity = _basketRepository.GetAll(BasketWhere()).FirstOrDefault();
			if (basketEntity == null)
				basketEntity = new BasketEntity { UserId = _userService.CurrentUser.UserId };
			if (basket != null)
			{
				basketEntity.TotalPrice = basket.Total;
				basketEntity.NumberOfProducts = basket.Products.Count;
				basketEntity.CheckoutUrl = basket.CheckoutUrl;
				_basketRepository.Save(basketEntity);
			}
			return basketEntity;
		}

		private void ShowToast(string message)
		{
			_dialogService.ShowToast(message);
		}

		private System.Linq.Expressions.Expression<Func<BasketEntity, bool>> BasketWhere()
		{
			// CurrentUser is read when the query is evaluated, not when the expression is built.
			return b => b.UserId == _userService.CurrentUser.UserId;
		}

		/// <summary>
		/// A null product list from the API becomes an empty list, so callers can read Count
		/// safely.
		/// </summary>
		private Basket Map(BasketData basketData)
		{
			return new Basket
			{
				CheckoutUrl = basketData.CheckoutUrl,
				Total = basketData.TotalPrice,
				Products = basketData.Products != null ? basketData.Products.Select(ProductMapper.Map).ToList() : new List<Product>()
			};
		}

		private Basket Map(BasketEntity basketEntity, IEnumerable<BasketProductEntity> productsEntity)
		{
			return new Basket
			{
				CheckoutUrl = basketEntity.CheckoutUrl,
				Total = basketEntity.TotalPrice,
				Products = productsEntity != null ? productsEntity.Select(ProductMapper.Map).ToList() : new List<Product>()
			};
		}

		/// <summary>
		/// The decision order is: a forced remote overwrite; an optional checkout URL update; both
		/// baskets empty, where the callback runs directly; remote empty, where local is pushed
		/// without asking; contents differ, where the user chooses; otherwise the callback runs
		/// unchanged.
		/// </summary>
		private Task EnsureBasketIsSynchronized(Func<Task> callback, bool saveCheckoutUrl = false, bool forceSynchronizeToRemote = false)
		{
			var authCall = _userService.CreateAuthCall<BasketData>();
			authCall.Callback = basketData =>
			{
				var remoteBasket = Map(basketData);
				if (forceSynchronizeToRemote)
					return SyncToRemote(remoteBasket, callback);

				var localBasket = GetLocalBasket();
				// When only the checkout URL differs, it is copied into the local basket, and the
				// local basket is saved back.
				if (saveCheckoutUrl && localBasket.CheckoutUrl != remoteBasket.CheckoutUrl)
				{
					localBasket.CheckoutUrl = remoteBasket.CheckoutUrl;
					SaveBasketInRepository(localBasket);
				}
				if (localBasket.Products.Count == 0 && remoteBasket.Products.Count == 0)
					return callback == null ? Task.FromResult(true) : callback();
				// An empty remote basket with local products is filled from local without a
				// prompt. An empty local basket with remote products falls through to the
				// comparison below.
				if (remoteBasket.Products.Count == 0)
					return SyncToLocal(localBasket, callback);
				// Only ArtNumber and Quantity pairs are compared, so price or URL differences
				// alone trigger no prompt.
				var localList = localBasket.Products.Select(p => new
				{
					p.ArtNumber,
					p.Quantity
				});
				var remoteList = remoteBasket.Products.Select(p => new
				{
					p.ArtNumber,
					p.Quantity
				});
				if (!EqualityHelper.CheckEnumerable(localList, remoteList))
				{
					// The pending operation continues only after the user picks a side in the
					// popup, through either SyncToLocal or SyncToRemote.
					return _popupService.ShowPopup(PopupType.SyncBasket, new SyncBasketViewModel(() => SyncToLocal(localBasket, callback), () => SyncToRemote(remoteBasket, callback)), null);
				}
				return callback();
			};
			authCall.RestApiMethodNeededAuthentication = authCallData => _restBasketService.GetBasket(authCallData.AccessCode);
			return _userService.EnsureAuth(authCall);
		}

		private async Task SyncToRemote(Basket remoteBasket, Func<Task> callback)
		{
			// HidePopup is also called on the forced path, where no popup was shown.
			await _popupService.HidePopup();
			SaveBasketInRepository(remoteBasket);
            if (callback != null)
				await callback();
		}

		/// <summary>
		/// Makes the remote basket match the local one by clearing it and then re-adding every
		/// local product that has a ProductId.
		/// </summary>
		private async Task SyncToLocal(Basket localBasket, Func<Task> callback)
		{
			await _popupService.HidePopup();
			var authCall = _userService.CreateAuthCall<BasketData>();
			authCall.Callback = basketData =>
			 {
				 if (basketData.BasketStatus.IsSuccess)
				 {
					 var remoteBasket = Map(basketData);
					 SaveBasketInRepository(remoteBasket);
					 return callback == null ? Task.FromResult(true) : callback();
				 }
				 // On failure the error is shown and the continuation is skipped, so the original
				 // operation does not run.
				 ShowToast(basketData.BasketStatus.ErrorMessage);
				 return Task.FromResult(false);
			};
            authCall.RestApiMethodNeededAuthentication = async authCallData =>
			{
				// The clear result is ignored. Only the add result reaches the callback above and
				// is saved locally.
				await _restBasketService.ClearBasket(authCallData.AccessCode);
                return
					await _restBasketService.AddToBasket(authCallData.AccessCode,
						localBasket.Products.Where(p => !String.IsNullOrEmpty(p.ProductId))
							.ToDictionary(p => p.ProductId, p => p.Quantity));
            };

			await _userService.EnsureAuth(authCall);
		}
	}
}
