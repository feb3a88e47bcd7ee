/*
 * Tests the app layer's rules with its real classes and one recording fake, AppFakes, that plays
 * every service around them. A static constructor registers a command factory and the fake's
 * category, calculator and search services in the container before any test runs. The URL tests
 * expect values that these registered fakes produce, such as calculator category 1. Other tests
 * build their own AppFakes, so the calls one records never mix with another's. Each test covers
 * one rule: URL routing, sort order URLs, token refresh, command enabling, quantity bounds and
 * order-free comparison.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Navigation.Listeners;
using DORVENEX.Common.Services;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;
using DORVENEX.Common.ViewModels.Popups;
using DORVENEX.DAL.Entities;
using DORVENEX.DAL.Services;
using Xunit;
using Category = DORVENEX.Common.Models.Category;
using CategorySortOrder = DORVENEX.Common.Models.CategorySortOrder;
using CategorySortOrders = DORVENEX.Common.Models.CategorySortOrders;
using CalculatorConfiguration = DORVENEX.Common.Models.CalculatorConfiguration;
using Product = DORVENEX.Common.Models.Product;

namespace DORVENEX.Tests
{
    // The rules of the app part (DORVENEX.Common) that its jobs rest on, with the app's own classes and small fakes.
    public class AppRulesTests
    {
        /// <summary>
        /// Runs once for the class, so all tests share these registrations and the AppFakes created
        /// here, whose Calls no test reads.
        /// </summary>
        static AppRulesTests()
        {
            var fakes = new AppFakes();
            ContainerRegistration.Register<ICommandFactory, CommandFactory>();
            ContainerRegistration.RegisterInstance<ICategoryService>(fakes);
            ContainerRegistration.RegisterInstance<ICalculatorService>(fakes);
            ContainerRegistration.RegisterInstance<ISearchService>(fakes);
        }

        [Fact]
        public void AppUrlsResolveToTheirListenerAndParameter()
        {
            // Prefixes the app's base URL; a path that no listener matches gives null, as the last
            // check shows.
            BaseNavigationUrlListener Resolve(string path) => UrlNavigationHelper.ResolveListener(UrlNavigationHelper.BaseAppUrl + path);

            var category = Resolve("category/110");
            // The last segment of "category/110" becomes the ObjectId of the Category parameter,
            // and a bare "category" is the root page.
            Assert.Equal((NavigationTarget.Category, 110L), (category.Target, ((Category)category.CreateParameter(UrlNavigationHelper.BaseAppUrl + "category/110")).ObjectId));
            Assert.True(Resolve("category").IsRootPage);
            var productList = Resolve("productlist/120");
            Assert.Equal(120L, ((Category)productList.CreateParameter(UrlNavigationHelper.BaseAppUrl + "productlist/120")).ObjectId);
            Assert.Equal(NavigationTarget.ProductList, productList.Target);

            // A product path carries a whole shop URL as one escaped segment, and the parameter is
            // that URL unescaped again.
            var productUrl = UrlNavigationHelper.BaseAppUrl + "product/" + Uri.EscapeDataString("http://shop/Products/10003");
            Assert.Equal("http://shop/Products/10003", UrlNavigationHelper.ResolveListener(productUrl).CreateParameter(productUrl));

            // In "calculator/25/1" the person count comes first and the category id last: the
            // parameter holds category 1 for 25 persons.
            var resultUrl = UrlNavigationHelper.BaseAppUrl + "calculator/25/1";
            var result = (CalculatorCategoryToCalculate)UrlNavigationHelper.ResolveListener(resultUrl).CreateParameter(resultUrl);
            Assert.Equal((1L, 25), (result.Category.Id, result.NumberOfPersons));
            // With only a category id the listener targets the detail page and fills in 10
            // persons.
            var detailUrl = UrlNavigationHelper.BaseAppUrl + "calculator/1";
            var detail = UrlNavigationHelper.ResolveListener(detailUrl);
            Assert.Equal((NavigationTarget.CalculatorDetail, 10), (detail.Target, ((CalculatorCategoryToCalculate)detail.CreateParameter(detailUrl)).NumberOfPersons));

            // The keyword is the last segment, turned into a parameter by the fake's
            // CreateSearchNavigationParam.
            var searchUrl = UrlNavigationHelper.BaseAppUrl + "search/Bratwurst";
            Assert.Equal("Bratwurst", ((SearchNavigationParam)UrlNavigationHelper.ResolveListener(searchUrl).CreateParameter(searchUrl)).Keyword);
            Assert.Equal(NavigationTarget.MyAccountImprint, Resolve("Imprint").Target);
            Assert.Null(Resolve("nowhere"));
        }

        [Fact]
        public void ProductListUrlTakesTheChosenSortOrder()
        {
            // SortOrderIndex 1 picks the second order, sorting by ListPrice.
            var sortOrders = new CategorySortOrders
            {
                SortOrderIndex = 1,
                SortOrders = new List<CategorySortOrder>
                {
                    new CategorySortOrder { QueryParameters = new Dictionary<string, string> { { "OrderBy", "Name" }, { "OrderDesc", "0" } } },
                    new CategorySortOrder { QueryParameters = new Dictionary<string, string> { { "OrderBy", "ListPrice" } } }
                }
            };

            // The service gets null for its dependency, and this call still works with it.
            var url = new CategoryService(null).GetProductListUrl("http://shop/Categories/110?OrderBy=Name&OrderDesc=0&ViewMode=list", sortOrders);

            Assert.StartsWith("http://shop/Categories/110?", url);
            // OrderBy=Name and OrderDesc=0 from the old order are dropped rather than merged,
            // ViewMode stays, and the chosen order's OrderBy=ListPrice is added.
            Assert.Equal(new Dictionary<string, string> { { "ViewMode", "list" }, { "OrderBy", "ListPrice" } }, DORVENEX.API.Helpers.QueryStringHelper.ParseQueryString(url));
        }

        [Fact]
        public async Task AuthCallRefreshesAnExpiredTokenAndLogsInAgainWhenRequired()
        {
            var fakes = new AppFakes();
            // The empty temporary file serves as the database for both repositories, and the
            // connection is disposed at the end.
            var provider = new RepositoryTests.ConnectionProvider(Path.GetTempFileName());
            var userService = new UserService(fakes, fakes, fakes, null, fakes, fakes, fakes,
                new Repository<UserEntity>(provider), new Repository<LastLoggedIn>(provider));
            var call = userService.CreateAuthCall<bool>();
            // Each API attempt takes the next answer: a timed-out session, then a success (null),
            // then a code that asks for a new login.
            var answers = new Queue<string>(new[] { "SessionTimedOut", null, "AccessTokenNotExists" });
            var tokens = new List<string>();
            // Records the access token each attempt uses, which shows that the retry used the
            // refreshed token.
            call.RestApiMethodNeededAuthentication = data =>
            {
                tokens.Add(data.AccessCode);
                return Task.FromResult<IRestResult<bool>>(new Result(answers.Dequeue()));
            };
            var done = 0;
            // Counts the results that reach the callback.
            call.Callback = _ => Task.FromResult(++done);

            // The fake's login hands out access-1 and the refresh token "refresh" for user U1.
            Assert.True(await call.Login("mueller", "grill123"));
            // The first attempt with access-1 meets SessionTimedOut; the fake's Refresh returns
            // access-2, the retry succeeds, and the callback runs once.
            await call.Do();

            Assert.Equal(new[] { "access-1", "access-2" }, tokens);
            Assert.Equal(1, done);

            // This time the answer is AccessTokenNotExists, which asks for a login, not a refresh.
            await call.Do();

            // A required login signs the user out, removes U1's stored refresh token and opens
            // LoginHome as a modal page.
            Assert.False(userService.IsLoggedIn);
            Assert.Null(fakes.Restore("U1", "RefreshToken"));
            Assert.Contains("modal LoginHome", fakes.Calls);
            provider.Connection.Dispose();
        }

        [Fact]
        public void RelayCommandWaitsForBusyPrivilegeAndPredicate()
        {
            var privileges = new AppFakes();
            var allowed = true;
            var running = new TaskCompletionSource<bool>();
            // The command needs the Basket privilege, and the fake starts with none, so it begins
            // disabled.
            var command = new RelayCommand(() => running.Task, () => allowed, privileges, PrivilegeType.Basket);
            var changes = 0;
            command.CanExecuteChanged += (s, e) => changes++;

            Assert.False(command.CanExecute(null));
            // Set raises OnPrivilegesChanged, and the command passes this on as CanExecuteChanged.
            privileges.Set(PrivilegeType.Basket);
            Assert.True(changes > 0);
            Assert.True(command.CanExecute(null));

            // The execute delegate returns a task that is still pending, and while it runs the
            // command reports that it can't execute.
            command.Execute(null);
            Assert.False(command.CanExecute(null));
            running.SetResult(true);
            Assert.True(command.CanExecute(null));

            allowed = false;
            Assert.False(command.CanExecute(null));

            var values = new List<object>();
            // For a bool parameter, CanExecute(null) is false even though the predicate accepts
            // everything.
            var flag = new RelayCommand<bool>(value => values.Add(value), value => true);
            Assert.False(flag.CanExecute(null));
            // The string "True" is converted to true, and a null for an int command arrives as 0,
            // giving the expected values true and 0.
            flag.Execute("True");
            new RelayCommand<int>(value => values.Add(value)).Execute(null);
            Assert.Equal(new object[] { true, 0 }, values);
        }

        [Fact]
        public async Task ConfirmingAQuantityChecksItsBounds()
        {
            var dialogs = new AppFakes();
            // Builds a popup with a quantity, the popup's own minimum and the product's minimum
            // order quantity; a confirm that passes the checks runs ConfirmCommand with the popup
            // itself.
            EditProductViewModel Popup(int quantity, int minValue, int productMinimum, bool isEmpty = false) => new EditProductViewModel(dialogs)
            {
                Product = new Product { MinOrderQuantity = productMinimum },
                MinValue = minValue,
                Quantity = quantity,
                IsEmpty = isEmpty,
                ConfirmCommand = new RelayCommand(p => dialogs.Calls.Add("confirmed " + ((EditProductViewModel)p).Quantity))
            };

            // An empty entry gives the range message with 1 and 99, although its quantity of 5
            // would pass.
            await Popup(5, 1, 1, isEmpty: true).ControlConfirmAction();
            await Popup(2, 3, 3).ControlConfirmAction();
            // The popup's minimum is 0 here, yet 1 is still refused against the product's minimum
            // of 3, so both minimums are checked.
            await Popup(1, 0, 3).ControlConfirmAction();
            // 100 is over the maximum of 99; only 4, which is within 3 to 99, reaches
            // ConfirmCommand.
            await Popup(100, 1, 1).ControlConfirmAction();
            await Popup(4, 3, 3).ControlConfirmAction();

            // The fake's two error methods both record "error " and the message, so this list
            // doesn't tell which one the popup used.
            Assert.Equal(new[]
            {
                "error " + string.Format(Resources.ProductPopup_InvalidNumberFormat, 1, 99),
                "error " + string.Format(Resources.ProductNotReachedMinimumOrderQuantitiesPlFormat, 3),
                "error " + string.Format(Resources.ProductNotReachedMinimumOrderQuantitiesPlFormat, 3),
                "error " + string.Format(Resources.ProductNotReachedMaximumOrderQuantitiesFormat, 99),
                "confirmed 4"
            }, dialogs.Calls);
        }

        [Fact]
        public void BasketLinesCompareWithoutOrder()
        {
            var local = new[] { ("10001", 2), ("20001", 3) };

            // Swapping the order of lines still counts as equal; a changed quantity or a missing
            // line doesn't.
            Assert.True(EqualityHelper.CheckEnumerable(local, new[] { ("20001", 3), ("10001", 2) }));
            Assert.False(EqualityHelper.CheckEnumerable(local, new[] { ("10001", 2), ("20001", 4) }));
            Assert.False(EqualityHelper.CheckEnumerable(local, new[] { ("10001", 2) }));

            // Compare goes into the properties of anonymous objects and compares the contents of
            // their lists.
            Assert.True(EqualityHelper.Compare(new { Lines = new List<int> { 2, 3 } }, new { Lines = new List<int> { 2, 3 } }));
            Assert.False(EqualityHelper.Compare(new { Lines = new List<int> { 2, 3 } }, new { Lines = new List<int> { 2, 4 } }));
        }

        /// <summary>
        /// The smallest REST result: a null error code means success, and Data is always true.
        /// </summary>
        private sealed class Result : IRestResult<bool>
        {
            public Result(string errorCode)
            {
                ServerStatus = new ServerStatus { IsSuccess = errorCode == null, ErrorCode = errorCode };
            }

            public ServerStatus ServerStatus { get; }

            public bool Data => true;
        }

        // One fake for the services around the classes under test; it records what they were asked.
        private sealed class AppFakes : ICategoryService, ICalculatorService, ISearchService, INavigationService, IErrorService,
            IRestAuthService, ISecureStorageService, IPrivilegeService, ICookieManager, IDialogService
        {
            /// <summary>
            /// Stored values are keyed by user id and key joined, so ("U1", "RefreshToken") is
            /// stored under "U1RefreshToken".
            /// </summary>
            private readonly Dictionary<string, string> _store = new Dictionary<string, string>();
            private PrivilegeType _privileges;
            /// <summary>
            /// Incremented by every login and every accepted refresh, so the tokens handed out run
            /// access-1, access-2 and so on.
            /// </summary>
            private int _tokens;

            /// <summary>
            /// Navigation, errors, dialogs, toasts and cookie removals are added here in the order
            /// they happen.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();

            public event EventHandler OnPrivilegesChanged;

            public Task<Category> GetCategoryByObjectId(int objectId) => Task.FromResult(new Category { ObjectId = objectId });
            /// <summary>
            /// Services no test should reach throw NotSupportedException, so an unexpected path
            /// fails the test.
            /// </summary>
            public Task<IList<Category>> GetCategories(Category parent) => throw new NotSupportedException();
            public Task<CategorySortOrders> GetSortOrders() => throw new NotSupportedException();
            public string GetProductListUrl(string url, CategorySortOrders sortOrders) => throw new NotSupportedException();

            /// <summary>
            /// Holds one event with Id 1, the category that the calculator URLs resolve to.
            /// </summary>
            public Task<CalculatorConfiguration> GetCalculatorConfiguration() => Task.FromResult(new CalculatorConfiguration
            {
                Events = new List<CalculatorCategory> { new CalculatorCategory { Id = 1, Name = "Grillfest" } }
            });
            public Task<IList<Product>> Calculate(CalculatorCategory category, int numberOfPersons) => throw new NotSupportedException();

            public Task Search(string keyword) => throw new NotSupportedException();
            public Task<List<string>> GetLatestSearches() => throw new NotSupportedException();
            public Task<List<string>> GetHotSearches() => throw new NotSupportedException();
            public Task<SearchNavigationParam> CreateSearchNavigationParam(string keyword) => Task.FromResult(new SearchNavigationParam { Keyword = keyword });

            public Task NavigateTo(NavigationTarget target, object parameter = null) => Record("page " + target);
            public Task NavigateToModal(NavigationTarget target, object parameter = null) => Record("modal " + target);
            public Task NavigateTo(string url) => Record("url " + url);
            public Task CloseModal(bool animated = true) => Record("close");
            public Task GoBack() => Record("back");
            public Task ReloadPreviousPage() => Record("reload");
            public Xamarin.Forms.Page Resolve(NavigationTarget target, object parameter, bool modal) => throw new NotSupportedException();

            public Task ShowErrorPage(ErrorType errorType) => Record("error page " + errorType);
            public Task ShowErrorMessage(string message, bool onUIThread = true) => Record("error " + message);

            /// <summary>
            /// Accepts any name and password and always returns user U1 with the refresh token
            /// "refresh".
            /// </summary>
            public Task<LoginCredentials> Login(string name, string password) => Task.FromResult(new LoginCredentials
            {
                AccessToken = "access-" + ++_tokens,
                RefreshToken = "refresh",
                ServerStatus = new ServerStatus { IsSuccess = true },
                CustomerStatus = new CustomerStatus { IsSuccess = true },
                CustomerData = new CustomerData { UserId = "U1", UserName = name, CustomerId = 1 }
            });
            public Task<LoginCredentials> Login(string loginToken) => throw new NotSupportedException();
            public Task Logout(string accessToken) => Record("logout");
            /// <summary>
            /// Only "refresh" gives a new access token; any other refresh token gives null.
            /// </summary>
            public Task<string> Refresh(string refreshToken) => Task.FromResult(refreshToken == "refresh" ? "access-" + ++_tokens : null);
            public Task<SessionData> GetSessionData(string accessToken) => throw new NotSupportedException();

            public void Store(string userId, string key, string value) => _store[userId + key] = value;
            public string Restore(string userId, string key) => _store.TryGetValue(userId + key, out var value) ? value : null;
            public void Remove(string userId, string key) => _store.Remove(userId + key);

            /// <summary>
            /// Replaces the privileges and raises the change event, which the RelayCommand test
            /// relies on.
            /// </summary>
            public void Set(PrivilegeType privileges)
            {
                _privileges = privileges;
                OnPrivilegesChanged?.Invoke(this, EventArgs.Empty);
            }
            /// <summary>
            /// True only when every requested flag is held.
            /// </summary>
            public bool Check(PrivilegeType privileges) => (_privileges & privileges) == privileges;
            public PrivilegeType GetCurrentPrivileges() => _privileges;

            public void RemoveCookies(string url) => Calls.Add("cookies removed");

            public void ShowToast(string message) => Calls.Add("toast " + message);
            public Task<PromptResult<T>> Prompt<T>(PromptConfig<T> config) => throw new NotSupportedException();
            public Task<string> DisplayActionSheet(string title, string[] buttons) => throw new NotSupportedException();
            public Task ShowMessage(string message, string title = null) => Record("message " + message);
            public Task ShowError(string message, string title = null) => Record("error " + message);
            public void HideDialogs() => Calls.Add("dialogs hidden");
            public Task<bool> Remove(string itemTitle) => throw new NotSupportedException();
            public Task<bool> RemoveAll(string message) => throw new NotSupportedException();

            private Task Record(string call)
            {
                Calls.Add(call);
                return Task.CompletedTask;
            }
        }
    }
}
