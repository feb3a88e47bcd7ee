/*
 * Keeps a signed-in user's wishlists in step between a REST wishlist service and two local
 * repositories, one for wishlists and one for their products, and reports each outcome to the user
 * as a toast. Each public operation builds an authenticated call from the user service: a REST
 * delegate that receives the access code, and a callback that maps the response into app models.
 * On success the callback saves the result locally; on failure it shows the error message. It then
 * hands the result to the caller's callback through DoCallback, which also decides whether that
 * callback runs at all. WishListsChanged is raised after login, create, rename and delete of whole
 * wishlists, but not after product-level edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Models;
using DORVENEX.Common.Interfaces.Auth;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Models.Mappers;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Strings;
using DORVENEX.DAL.Entities;
using DORVENEX.DAL.Interfaces;
using Xamarin.Forms;
using Wishlist = DORVENEX.Common.Models.Wishlist;
using Product = DORVENEX.Common.Models.Product;

namespace DORVENEX.Common.Services
{
    public class WishListService : IWishListService
    {
        private readonly IDialogService _dialogService;
        private readonly IUserService _userService;
        private readonly INavigationService _navigationService;
        private readonly IRestWishlistService _restWishlistService;
        /// <summary>
        /// The two repositories hold the local copies: wishlist entities carry both the server
        /// WishlistId and a local Id, and product entities point at the local Id.
        /// </summary>
        private readonly IRepository<WishlistEntity> _repositoryWishlistEntity;
        private readonly IRepository<WishlistProductEntity> _repositoryWishlistProductEntity;
        private readonly WishlistMapper _mapper;

        public WishListService(
            IDialogService dialogService, 
            IUserService userService, 
            INavigationService navigationService, 
            IRestWishlistService restWishlistService, 
            IRepository<WishlistEntity> repositoryWishlistEntity, 
            IRepository<WishlistProductEntity> repositoryWishlistProductEntity, 
            WishlistMapper mapper)
        {
            _dialogService = dialogService;
            _userService = userService;
            _navigationService = navigationService;
            _restWishlistService = restWishlistService;
            _repositoryWishlistEntity = repositoryWishlistEntity;
            _repositoryWishlistProductEntity = repositoryWishlistProductEntity;
            _mapper = mapper;
        }

        /// <summary>
        /// Raised from RaiseWishListsChanged by LogIn, RenameWishList, RemoveWishList and wishlist
        /// creation; adding, removing or re-quantifying products does not raise it.
        /// </summary>
        public event EventHandler WishListsChanged;

        public bool IsLoggedIn()
        {
            return _userService.IsLoggedIn;
        }

        /// <summary>
        /// The delegate given to EnsureAuth raises WishListsChanged so listeners can reload once
        /// authentication has gone through.
        /// </summary>
        public async Task LogIn()
        {
            await _userService.EnsureAuth(() =>
            {
                RaiseWishListsChanged();
                return Task.FromResult(true);
            });
        }

        /// <summary>
        /// Fetches every wishlist of the user and mirrors them into the repository; when a product
        /// is given, the callback instead gets only the stored wishlists that already contain that
        /// product.
        /// </summary>
        public Task GetWishLists(Func<IList<Wishlist>, Task> callback, Product product = null)
        {
            var call = _userService.CreateAuthCall<WishlistsData>();

            call.Callback = wishlistsData =>
            {
                // Mapped before the status is checked, so the caller's callback receives a list in
                // the failure case as well.
                var wishlists = Map(wishlistsData);

                if (wishlistsData.WishlistStatus.IsSuccess)
                {
                    // The full server list is synced first, so the product filter below reads
                    // wishlist rows that match the server.
                    SaveWishlistsInRepository(wishlists);
                    if (product != null)
                    {
                        // The filter reads local data only: product rows of this user with the
                        // product's ProductId give local wishlist Ids, which then select wishlist
                        // entities mapped back through the injected mapper.
                        long currentUserId = _userService.CurrentUser.UserId;
                        var userWishlistIdsForProduct = _repositoryWishlistProductEntity
                            .GetAll(wp => wp.UserId == currentUserId && wp.ProductId == product.ProductId)
                            .Select(wp => wp.WishlistId)
                            .ToList();
                        wishlists = _repositoryWishlistEntity
                            .GetAll(w => userWishlistIdsForProduct.Contains(w.Id))
                            .Select(_mapper.Map)
                            .ToList();
                    }
                }
                else if(wishlistsData.WishlistStatus.ErrorCode != "WishlistsNotExists")
                {
                    ShowToast(wishlistsData.WishlistStatus.ErrorMessage);
                }
                return DoCallback(callback, wishlists, wishlistsData.WishlistStatus);
            };
            call.RestApiMethodNeededAuthentication = async (authCallData) =>
            {
                return await _restWishlistService.GetWishlists(authCallData.AccessCode);
            };

            return _userService.EnsureAuth(call);
        }

        /// <summary>
        /// Loads one wishlist by server id and stores it with its products locally.
        /// </summary>
        public Task GetWishlist(long wishlistId, Func<Wishlist, Task> callback)
        {
            var call = _userService.CreateAuthCall<WishlistData>();

            call.Callback = wishlistData =>
            {
                var wishlist = Map(wishlistData);

                if (wishlistData.WishlistStatus.IsSuccess)
                {
                    SaveWishlistInRepository(wishlist);
                }
                else
                {
                    // A wishlist that no longer exists on the server makes the screen go back
                    // before the error toast appears; DoCallback then skips the caller's callback,
                    // because only the plural code is let through.
                    if (wishlistData.WishlistStatus.ErrorCode == "WishlistNotExists")
                    {
                        _navigationService.GoBack();
                    }
                    ShowToast(wishlistData.WishlistStatus.ErrorMessage);
                }
                return DoCallback(callback, wishlist, wishlistData.WishlistStatus);
            };
            call.RestApiMethodNeededAuthentication = async (authCallData) =>
            {
                return await _restWishlistService.GetWishlist(authCallData.AccessCode, wishlistId);
            };

            return _userService.EnsureAuth(call);
        }
        
        public Task AddToWishList(Product product, Func<Wishlist, Task> callback) {
            return AddToWishList(new[] {product}, callback);
        }

        /// <summary>
        /// Opens the wishlist picker as a modal in add mode; all work happens in OnSelect after the
        /// user picks wishlist w.
        /// </summary>
        public Task AddToWishList(IEnumerable<Product> products, Func<Wishlist, Task> callback)
        {
            return _navigationService.NavigateToModal(NavigationTarget.WishlistSelect, new WishlistSelectParam
            {
                AddMode = true,
                OnSelect = async w =>
                {
                    // For a single product only, the chosen wishlist is fetched straight from the
                    // REST service with the current access token, outside EnsureAuth, to see
                    // whether that ProductId is already present; if it is, a toast is shown, the
                    // modal stays open and nothing is sent.
                    if (products?.Count() == 1)
                    {
                        var authCallData = new AuthCallData
                        {
                            AccessCode = _userService.CurrentUser.AccessToken,
                        };

                        var existingProductWishlist = await _restWishlistService.GetWishlist(authCallData.AccessCode, w.WishlistId);
                        if (existingProductWishlist?.Data?.Wishlist?.Products?.Any(x => x.ProductId == products.First().ProductId) == true)
                        {
                            ShowToast(Resources.Wishlist_ProductAlreadyExists);
                            return;
                        }
                    }

                    var call = _userService.CreateAuthCall<WishlistData>();

                    call.Callback = wishlistData =>
                    {
                        // Work is posted to the main thread because it closes the modal and shows
                        // toasts; the callback returns a finished task at once, so EnsureAuth does
                        // not wait for this UI work.
                        Device.BeginInvokeOnMainThread(async () => {
                            await _navigationService.CloseModal(false);
                            var wishlist = Map(wishlistData);
                            if (wishlistData.WishlistStatus.IsSuccess)
                            {
                                SaveWishlistInRepository(wishlist);

                                // The toast names the product for a single item, e.g. one product
                                // gives the formatted "added" message with its name, while two or
                                // more give the generic plural message.
                                if (products?.Count() == 1)
                                {
                                    ShowToast(string.Format(Resources.Wishlist_ProductAddedFormat, products.First().Name));
                                }
                                else
                                {
                                    ShowToast(Resources.Wishlist_ProductsAdded);
                                }
                            }
                            else
                            {
                                ShowToast(wishlistData.WishlistStatus.ErrorMessage);
                            }
                            await DoCallback(callback, wishlist, wishlistData.WishlistStatus);
                        });

                        return Task.FromResult(true);
                    };
                    call.RestApiMethodNeededAuthentication = async (authCallData) => {
                        // Line items are sent as ProductId to Quantity; ToDictionary throws if two
                        // products share a ProductId.
                        var lineItems = products.ToDictionary(p => p.ProductId, p => p.Quantity);
                        return await _restWishlistService.AddToWishlist(authCallData.AccessCode, w.WishlistId, lineItems);
                    };

                    await _userService.EnsureAuth(call);
                }
            });
        }

        /// <summary>
        /// Removes one line, identified by the product's LineItemId, from the wishlist on the
        /// server, then re-syncs the local copy from the returned wishlist.
        /// </summary>
        public Task RemoveFromWishList(Wishlist wishlist, Product product, Func<Wishlist, Task> callback)
        {
            var call = _userService.CreateAuthCall<WishlistData>();

            call.Callback = wishlistData =>
            {
                var resultWishlist = Map(wishlistData);
                if (wishlistData.WishlistStatus.IsSuccess)
                {
                    SaveWishlistInRepository(resultWishlist);
                    ShowToast(string.Format(Resources.Wishlist_ProductRemovedFormat, product.Name));
                }
                else
                {
                    if (wishlistData.WishlistStatus.ErrorCode == "WishlistNotExists")
                    {
                        _navigationService.GoBack();
                    }
                    ShowToast(wishlistData.WishlistStatus.ErrorMessage);
                }
                return DoCallback(callback, resultWishlist, wishlistData.WishlistStatus);
            };
            call.RestApiMethodNeededAuthentication = async (authCallData) =>
            {
                return await _restWishlistService.RemoveFromWishlist(authCallData.AccessCode, wishlist.WishlistId, product.LineItemId);
            };

            return _userService.EnsureAuth(call);
        }
        
        /// <summary>
        /// Nothing is sent unless the user confirms the remove-all dialog; the server's emptied
        /// wishlist is then saved, which deletes the local product rows.
        /// </summary>
        public async Task Clear(Wishlist wishlist, Func<Wishlist, Task> callback)
        {
            if (await _dialogService.RemoveAll(Resources.Wishlist_RemoveAllProducts))
            {
                var call = _userService.CreateAuthCall<WishlistData>();

                call.Callback = wishlistData =>
                {
                    var resultWishlist = Map(wishlistData);

                    if (wishlistData.WishlistStatus.IsSuccess)
                    {
                        SaveWishlistInRepository(resultWishlist);
                        ShowToast(Resources.Wishlist_AllProductsRemoved);
                    }
                    else
                    {
                        ShowToast(wishlistData.WishlistStatus.ErrorMessage);
                    }
                    return DoCallback(callback, resultWishlist, wishlistData.WishlistStatus);
                };
                call.RestApiMethodNeededAuthentication = async (authCallData) =>
                {
                    return await _restWishlistService.RemoveAllFromWishlist(authCallData.AccessCode, wishlist.WishlistId);
                };

                await _userService.EnsureAuth(call);
            }
        }

        /// <summary>
        /// Task.Run only schedules CreateWishListAction, which itself just posts to the main
        /// thread, so the returned task completes before the prompt is answered or the wishlist is
        /// created.
        /// </summary>
        public Task CreateWishList(Func<Wishlist, Task> callback, bool showToast = true)
        {
            return Task.Run(() => CreateWishListAction(callback, showToast));
        }

        /// <summary>
        /// After the user confirms, deletes the wishlist on the server; the response carries the
        /// remaining wishlists, which are passed to the callback.
        /// </summary>
        public async Task RemoveWishList(Wishlist wishlist, Func<IList<Wishlist>, Task> callback)
        {
            if (await _dialogService.Remove(wishlist.Name))
            {
                var call = _userService.CreateAuthCall<WishlistsData>();

                call.Callback = wishlistsData =>
                {
                    var wishlists = Map(wishlistsData);

                    if (wishlistsData.WishlistStatus.IsSuccess)
                    {
                        // Local cleanup goes by the wishlist's local Id: its product rows for this
                        // user go first, then the wishlist entity built by the mapper.
                        long currentUserId = _userService.CurrentUser.UserId;
                        _repositoryWishlistProductEntity.RemoveAll(wp => wp.UserId == currentUserId && wp.WishlistId == wishlist.Id);
                        _repositoryWishlistEntity.Remove(_mapper.Map(wishlist));
                        RaiseWishListsChanged();
                        ShowToast(Resources.Wishlist_Removed);
                    }
                    else
                    {
                        ShowToast(wishlistsData.WishlistStatus.ErrorMessage);
                    }
                    return DoCallback(callback, wishlists, wishlistsData.WishlistStatus);
                };
                call.RestApiMethodNeededAuthentication = async (authCallData) =>
                {
                    return await _restWishlistService.DeleteWishlist(authCallData.AccessCode, wishlist.WishlistId);
                };

                await _userService.EnsureAuth(call);
            }
        }

        /// <summary>
        /// Prompts for a new name prefilled with the current one, limited to 255 characters.
        /// </summary>
        public async Task RenameWishList(Wishlist wishlist, Func<Wishlist, Task> callback)
        {
            var promptResult = await _dialogService.Prompt(
                new PromptConfig<string>
                {
                    DefaultValue = wishlist.Name,
                    MaxLength = 255,
                    Message = Resources.WishlistCreateMessage,
                    Title = string.Format(Resources.WishlistRenameTitleFormat, wishlist.Name),
                    Placeholder = Resources.WishlistCreatePlaceholder,
                });
            if (!promptResult.Ok)
            {
                return;
            }
            // An empty or whitespace-only name shows an error and stops without calling the
            // server.
            if (string.IsNullOrWhiteSpace(promptResult.Value))
            {
                await _dialogService.ShowError(Resources.Wishlist_EmptyNameErrorMessage, Resources.Wishlist_EmptyNameErrorTitle);
                return;
            }
            // An unchanged name does nothing; a name that another stored wishlist of this user
            // already has is refused by CheckWishlistExists, which shows its own error.
            if (wishlist.Name != promptResult.Value && !await CheckWishlistExists(promptResult.Value))
            {
                var call = _userService.CreateAuthCall<WishlistData>();

                call.Callback = wishlistData =>
                {
                    var resultWishlist = Map(wishlistData);

                    if (wishlistData.WishlistStatus.IsSuccess)
                    {
                        // saves the new name in the stored entry; the shown wishlist takes it too
                        SaveWishlistInRepository(resultWishlist);
                        wishlist.Name = promptResult.Value;
                        ShowToast(string.Format(Resources.Wishlist_RenamedFormat, promptResult.Value));
                        RaiseWishListsChanged();
                    }
                    else
                    {
                        ShowToast(wishlistData.WishlistStatus.ErrorMessage);
                    }
                    return DoCallback(callback, resultWishlist, wishlistData.WishlistStatus);
                };
                call.RestApiMethodNeededAuthentication = async (authCallData) =>
                {
                    return await _restWishlistService.UpdateWishlist(authCallData.AccessCode, wishlist.WishlistId, promptResult.Value);
                };

                await _userService.EnsureAuth(call);
            }
        }

        /// <summary>
        /// Sets the quantity of one line, identified by the product's LineItemId, and saves the
        /// returned wishlist locally.
        /// </summary>
        public Task ChangeQuantity(Wishlist wishlist, Product product, int quantity, Func<Wishlist, Task> callback)
        {
            var call = _userService.CreateAuthCall<WishlistData>();

            call.Callback = wishlistData =>
            {
                var resultWishlist = Map(wishlistData);

                if (wishlistData.WishlistStatus.IsSuccess)
                {
                    SaveWishlistInRepository(resultWishlist);
                    ShowToast(string.Format(Resources.Wishlist_QuantityChangedFormat, product.Name));
                }
                else if (wishlistData.WishlistStatus.ErrorCode == "WishlistLineItemNotExists")
                {
                    // When the line is gone on the server, the wishlist is fetched again so the
                    // local copy drops it, and the error toast is shown only once that fetch's
                    // callback runs; this fetch is not awaited, and DoCallback then returns
                    // without calling the caller's callback.
                    GetWishlist(wishlist.WishlistId, w => Task.Run(() => ShowToast(wishlistData.WishlistStatus.ErrorMessage)));
                }
                else
                {
                    ShowToast(wishlistData.WishlistStatus.ErrorMessage);
                }
                return DoCallback(callback, resultWishlist, wishlistData.WishlistStatus);
            };
            call.RestApiMethodNeededAuthentication = async (authCallData) =>
            {
                return await _restWishlistService.UpdateQuantity(authCallData.AccessCode, wishlist.WishlistId, product.LineItemId, quantity);
            };

            return _userService.EnsureAuth(call);
        }

        /// <summary>
        /// Asks the server to reset the quantities of the wishlist and stores the returned
        /// wishlist; no toast on success.
        /// </summary>
        public Task ResetQuantity(Wishlist wishlist, Func<Wishlist, Task> callback)
        {
            var call = _userService.CreateAuthCall<WishlistData>();

            call.Callback = wishlistData =>
            {
                var resultWishlist = Map(wishlistData);

                if (wishlistData.WishlistStatus.IsSuccess)
                {
                    SaveWishlistInRepository(resultWishlist);
                }
                else
                {
                    ShowToast(wishlistData.WishlistStatus.ErrorMessage);
                }
                return DoCallback(callback, resultWishlist, wishlistData.WishlistStatus);
            };
            call.RestApiMethodNeededAuthentication = async (authCallData) =>
            {
                return await _restWishlistService.ResetQuantity(authCallData.AccessCode, wishlist.WishlistId);
            };

            return _userService.EnsureAuth(call);
        }

        /// <summary>
        /// Runs entirely on the main thread: prompt for a name, refuse empty or duplicate names,
        /// then create the wishlist on the server.
        /// </summary>
        private void CreateWishListAction(Func<Wishlist, Task> callback, bool showToast = true)
        {
            Device.BeginInvokeOnMainThread(async () => {
                var promptResult = await _dialogService.Prompt(
                    new PromptConfig<string>
                    {
                        OkText = Resources.ButtonCreateText,
                        DefaultValue = string.Empty,
                        MaxLength = 255,
                        Message = Resources.WishlistCreateMessage,
                        Title = Resources.WishlistCreateTitle,
                        Placeholder = Resources.WishlistCreatePlaceholder,
                    });
                if (!promptResult.Ok)
                {
                    return;
                }
                if (string.IsNullOrWhiteSpace(promptResult.Value))
                {
                    await _dialogService.ShowError(Resources.Wishlist_EmptyNameErrorMessage, Resources.Wishlist_EmptyNameErrorTitle);
                }
                else if (!await CheckWishlistExists(promptResult.Value))
                {
                    var call = _userService.CreateAuthCall<WishlistData>();

                    call.Callback = wishlistData =>
                    {
                        var wishlist = Map(wishlistData);

                        if (wishlistData.WishlistStatus.IsSuccess)
                        {
                            SaveWishlistInRepository(wishlist);
                            // showToast only hides the success message; the repository save and
                            // WishListsChanged happen either way.
                            if (showToast)
                            {
                                ShowToast(string.Format(Resources.Wishlist_CreatedFormat, promptResult.Value));
                            }
                            RaiseWishListsChanged();
                        }
                        else
                        {
                            ShowToast(wishlistData.WishlistStatus.ErrorMessage);
                        }
                        return DoCallback(callback, wishlist, wishlistData.WishlistStatus);
                    };
                    call.RestApiMethodNeededAuthentication = async (authCallData) =>
                    {
                        return await _restWishlistService.CreateWishlist(authCallData.AccessCode, promptResult.Value);
                    };

                    await _userService.EnsureAuth(call);
                }
            });
        }

        private void RaiseWishListsChanged()
        {
            WishListsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Looks only at the local repository for a wishlist of this user whose Name equals the
        /// given one; a match shows the duplicate-name error and returns true so callers stop.
        /// </summary>
        private async Task<bool> CheckWishlistExists(string name)
        {
            long currentUserId = _userService.CurrentUser.UserId;
            bool exists = _repositoryWishlistEntity
                .GetAll(w => w.UserId == currentUserId && w.Name == name)
                .Any();
            if (exists)
            {
                await _dialogService.ShowError(Resources.WishlistRenameErrorMessage, Resources.WishlistRenameErrorTitle);
            }
            return exists;
        }

        /// <summary>
        /// Makes the stored wishlists of the current user match the server list: stored ones whose
        /// WishlistId is missing from the list are deleted together with their product rows, then
        /// each listed one is updated or inserted.
        /// </summary>
        private void SaveWishlistsInRepository(IList<Wishlist> wishlists)
        {
            long currentUserId = _userService.CurrentUser.UserId;
            var wishlistsEntity = _repositoryWishlistEntity.GetAll(w => w.UserId == currentUserId);
            bool reloadWishlistsEntity = false;
            foreach (var wishlistEntity in wishlistsEntity)
            {
                if (!wishlists.Any(w => w.WishlistId == wishlistEntity.WishlistId))
                {
                    _repositoryWishlistProductEntity.RemoveAll(wp => wp.UserId == currentUserId && wp.WishlistId == wishlistEntity.Id);
                    _repositoryWishlistEntity.Remove(wishlistEntity);
                    reloadWishlistsEntity = true;
                }
            }
            // After deletions the entity list is read again, so the upsert loop below does not
            // match a wishlist that was just removed.
            if (reloadWishlistsEntity)
            {
                wishlistsEntity = _repositoryWishlistEntity.GetAll(w => w.UserId == currentUserId);
            }
            foreach (var wishlist in wishlists)
            {
                // Matching uses the server WishlistId; e.g. stored ids 1 and 2 with server ids 2
                // and 3 delete 1, update 2 and insert 3.
                var wishlistEntity = wishlistsEntity.FirstOrDefault(w => w.WishlistId == wishlist.WishlistId);
                if (wishlistEntity == null)
                {
                    wishlistEntity = Map(wishlist);
                    // Adding the new entity to the working list means a repeated WishlistId later
                    // in the input updates this entity instead of inserting a second one.
                    wishlistsEntity.Add(wishlistEntity);
                }
                else
                {
                    wishlistEntity = Map(wishlist, wishlistEntity);
                }
                _repositoryWishlistEntity.Save(wishlistEntity);
            }

        }
        
        /// <summary>
        /// Upserts one wishlist by user and server WishlistId, then makes its product rows match
        /// wishlist.Products.
        /// </summary>
        private void SaveWishlistInRepository(Wishlist wishlist)
        {
            long currentUserId = _userService.CurrentUser.UserId;

            var wishlistEntity = _repositoryWishlistEntity
                .GetAll(w => w.UserId == currentUserId && w.WishlistId == wishlist.WishlistId)
                .FirstOrDefault();
            wishlistEntity = Map(wishlist, wishlistEntity);
            // Saved before the products are touched, since product rows are looked up and created
            // with this entity's local Id.
            _repositoryWishlistEntity.Save(wishlistEntity);

            var productsEntity = _repositoryWishlistProductEntity.GetAll(p => p.WishlistId == wishlistEntity.Id);
            bool reloadProductsEntity = false;
            foreach (var productEntity in productsEntity)
            {
                // Product rows are matched by ArtNumber, not LineItemId; a stored row whose
                // ArtNumber is no longer in the wishlist is deleted.
                if (!wishlist.Products.Any(p => p.ArtNumber == productEntity.ArtNumber))
                {
                    _repositoryWishlistProductEntity.Remove(productEntity);
                    reloadProductsEntity = true;
                }
            }
            if (reloadProductsEntity)
            {
                productsEntity = _repositoryWishlistProductEntity.GetAll(p => p.WishlistId == wishlistEntity.Id);
            }
            // Each product then updates the row with the same ArtNumber or creates a new one; e.g.
            // stored A and B with incoming B and C delete A, update B and insert C.
            foreach (var product in wishlist.Products)
            {
                var productEntity = productsEntity.FirstOrDefault(p => p.ArtNumber == product.ArtNumber);
                if (productEntity == null)
                {
                    // New rows are added to the working list so a repeated ArtNumber in the
                    // incoming products updates that row instead of adding another.
                    productEntity = Map(product, wishlistEntity.Id);
                    productsEntity.Add(productEntity);
                }
                else 
                {
                    productEntity = ProductMapper.Map(product, productEntity);
                }
                _repositoryWishlistProductEntity.Save(productEntity);
            }
        }

        /// <summary>
        /// Copies name, count and server id onto the given entity, or a new one when none is given;
        /// UserId always comes from the current user, not from the model.
        /// </summary>
        private WishlistEntity Map(Wishlist wishlist, WishlistEntity entity = null)
        {
            var result = entity ?? new WishlistEntity();
            result.Name = wishlist.Name;
            result.NumberOfProducts = wishlist.NumberOfProducts;
            result.UserId = _userService.CurrentUser.UserId;
            result.WishlistId = wishlist.WishlistId;
            return result;
        }
        
        /// <summary>
        /// wishlistId here is the local entity Id, not the server WishlistId.
        /// </summary>
        private WishlistProductEntity Map(Product product, long wishlistId)
        {
            var result = ProductMapper.Map<WishlistProductEntity>(product, null);
            result.UserId = _userService.CurrentUser.UserId;
            result.LineItemId = product.LineItemId;
            result.WishlistId = wishlistId;
            return result;
        }

        /// <summary>
        /// Converts an API wishlist into the app model, stamping the current user; a null input
        /// gives null, and a missing product list becomes an empty list, so code that enumerates
        /// Products does not meet null.
        /// </summary>
        private Wishlist Map(API.Models.Wishlist wishlist)
        {
            if (wishlist != null)
            {
                return new Wishlist
                {
                    Name = wishlist.Name,
                    NumberOfProducts = wishlist.CountOfProducts,
                    WishlistId = wishlist.WishlistId,
                    UserId = _userService.CurrentUser.UserId,
                    Products = wishlist.Products != null ? wishlist.Products.Select(ProductMapper.Map).ToList() : new List<Product>()
                };
            }
            return null;
        }

        private Wishlist Map(WishlistData wishlistData)
        {
            return Map(wishlistData.Wishlist);
        }

        /// <summary>
        /// Maps each API wishlist with the method above, keeping the server order.
        /// </summary>
        private IList<Wishlist> Map(WishlistsData wishlistsData)
        {
            return wishlistsData.Wishlists.Select(Map).ToList();
        }

        private void ShowToast(string message)
        {
            _dialogService.ShowToast(message);
        }

        /// <summary>
        /// Decides whether the caller's callback runs: on failure it runs only for
        /// "WishlistsNotExists", otherwise a completed task with false is returned; on success or
        /// that code, a null callback gives a completed task with true. E.g. a failed rename skips
        /// the callback, while an empty-account fetch still delivers its list.
        /// </summary>
        private Task DoCallback<T>(Func<T, Task> callback, T param, BaseStatus status)
        {
            if (!status.IsSuccess && (status.ErrorCode != "WishlistsNotExists"))
            {
                return Task.FromResult(false);
            }
            if (callback == null)
            {
                return Task.FromResult(true);
            }
            return callback(param);
        }
    }
}
