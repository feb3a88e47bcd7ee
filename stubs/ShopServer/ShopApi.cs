// Stand-in for the wholesale web shop: the ViewAction API the app calls. Each action reads its
// fields from the merged query and JSON body and answers with the app's own API models; tokens,
// baskets, wishlists, orders and registered customers are kept in memory.
using System.Globalization;
using DORVENEX.API.Models;
using DORVENEX.Base.Helpers;
using Newtonsoft.Json.Linq;

namespace ShopServer
{
    // The fields of one request: query values first, then the JSON body's, names case-insensitive.
    public class ShopRequest
    {
        private readonly Dictionary<string, JToken> _fields = new(StringComparer.OrdinalIgnoreCase);

        public ShopRequest(string baseUrl) => BaseUrl = baseUrl;

        public string BaseUrl { get; }

        public void Set(string name, JToken value) => _fields[name] = value;

        public JToken Get(string name) =>
            _fields.TryGetValue(name, out var t) && t.Type != JTokenType.Null ? t : null;

        public string Str(string name) => Get(name) switch
        {
            null => null,
            JValue v => Convert.ToString(v.Value, CultureInfo.InvariantCulture),
            var t => t.ToString(),
        };

        public long? Long(string name) => long.TryParse(Str(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : null;

        // A JSON value that may also arrive as text (GET query): parsed when it looks like JSON.
        public JToken Json(string name)
        {
            var t = Get(name);
            if (t?.Type == JTokenType.String && t.ToString().TrimStart() is { Length: > 0 } s && (s[0] == '{' || s[0] == '['))
            {
                try { return JToken.Parse(s); } catch { return t; }
            }
            return t;
        }
    }

    public partial class Shop
    {
        public const string BlankPngBase64 = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC";

        private class Session
        {
            public ShopCustomer Customer;
            public string AccessToken, RefreshToken, SessionId;
            public DateTime Expires;
        }

        private class Line
        {
            public long LineItemId;
            public string ProductId;
            public int Quantity;
        }

        private class WishlistState
        {
            public long Id;
            public string Name;
            public DateTime Changed;
            public List<Line> Lines = new();
        }

        public class Order
        {
            public long Number;
            public DateTime Date;
            public List<BasketProduct> Lines;
            public decimal Total;
        }

        private readonly object _gate = new();
        private readonly ShopData _data;
        private readonly TimeSpan _tokenLifetime;
        private readonly List<ShopCustomer> _customers;
        private readonly Dictionary<string, Session> _byAccess = new(), _byRefresh = new();
        private readonly Dictionary<string, ShopCustomer> _loginTokens = new();
        private readonly Dictionary<long, List<Line>> _baskets = new();
        private readonly Dictionary<long, List<WishlistState>> _wishlists = new();
        private readonly Dictionary<long, List<Order>> _orders = new();
        private readonly Dictionary<string, Func<ShopRequest, object>> _actions;
        private long _nextId = 1000;

        public Shop(ShopData data, TimeSpan tokenLifetime)
        {
            _data = data;
            _tokenLifetime = tokenLifetime;
            _customers = data.Customers.ToList();
            _actions = new Dictionary<string, Func<ShopRequest, object>>(StringComparer.OrdinalIgnoreCase)
            {
                ["AppLogin"] = Login,
                ["AppLogout"] = Logout,
                ["AppRefreshAccessToken"] = Refresh,
                ["AppGetSessionData"] = SessionData,
                ["AppCustomerData"] = CustomerData,
                ["AppGetUrlStaticPages"] = r => StaticUrls(r.BaseUrl),
                ["AppGetCategories"] = r => _data.Categories.Select(c => _data.ToApi(c, r.BaseUrl)).ToList(),
                ["AppGetCategorySortOrders"] = r => _data.SortOrders,
                ["AppProductData"] = ProductData,
                ["AppGetImage"] = Image,
                ["AppGetHotSearch"] = r => _data.HotSearches,
                ["AppGetFactFinderParams"] = r => new FactFinderSearchParams { Endpoint = $"{r.BaseUrl}/Search", DefaultQueryParameters = _data.SearchQueryParameters },
                ["AppGetTextInfo"] = r => _data.Texts,
                ["AppGetCalculatorConfiguration"] = CalculatorConfiguration,
                ["AppCalculateEvent"] = CalculateEvent,
                ["AppGetBasket"] = r => Basket(r, null),
                ["AppBasketAddProducts"] = r => Basket(r, c => BasketAdd(c, r)),
                ["AppBasketRemoveProducts"] = r => Basket(r, c => BasketRemove(c, r)),
                ["AppBasketChangeQuantity"] = r => Basket(r, c => BasketChange(c, r)),
                ["AppBasketRemoveAllProducts"] = r => Basket(r, c => { BasketOf(c).Clear(); return BasketOk(); }),
                ["AppGetWishlists"] = r => Wishlists(r, null),
                ["AppWishlistDelete"] = r => Wishlists(r, c => WishlistDelete(c, r)),
                ["AppGetWishlist"] = r => Wishlist(r, c => Find(c, r)),
                ["AppWishlistCreate"] = r => Wishlist(r, c => WishlistCreate(c, r)),
                ["AppWishlistUpdate"] = r => Wishlist(r, c => WishlistRename(c, r)),
                ["AppWishlistAddProducts"] = r => Wishlist(r, c => WishlistAdd(c, r)),
                ["AppWishlistChangeQuantity"] = r => Wishlist(r, c => WishlistChange(c, r)),
                ["AppWishlistRemoveProducts"] = r => Wishlist(r, c => WishlistRemove(c, r)),
                ["AppWishlistRemoveAllProducts"] = r => Wishlist(r, c => WishlistEdit(c, r, w => w.Lines.Clear())),
                ["AppWishlistResetQuantity"] = r => Wishlist(r, c => WishlistEdit(c, r, w => w.Lines.ForEach(l => l.Quantity = _data.ProductById(l.ProductId)?.MinQuantity ?? 1))),
            };
        }

        public ShopData Data => _data;

        // Runs one ViewAction; null when the shop has no such action.
        public object Handle(string action, ShopRequest r)
        {
            if (action == null || !_actions.TryGetValue(action, out var run)) return null;
            lock (_gate) return run(r);
        }

        // ---- statuses ----

        private static ServerStatus Ok() => new() { IsSuccess = true };
        private static ServerStatus Fail(string code, string message) => new() { IsSuccess = false, ErrorCode = code, ErrorMessage = message };
        private static CustomerStatus CustomerFail(ServerStatus s) => new() { IsSuccess = false, ErrorCode = s.ErrorCode, ErrorMessage = s.ErrorMessage };
        private static BasketStatus BasketOk() => new() { IsSuccess = true };
        private static BasketStatus BasketFail(string code, string message) => new() { IsSuccess = false, ErrorCode = code, ErrorMessage = message };
        private static WishlistStatus WishOk() => new() { IsSuccess = true };
        private static WishlistStatus WishFail(string code, string message) => new() { IsSuccess = false, ErrorCode = code, ErrorMessage = message };

        private CustomerStatus CustomerOk(ShopCustomer c) => new()
        {
            IsSuccess = true,
            IsGrosskunde = true,
            IsDoOrderAllowed = c.IsDoOrderAllowed,
            ErrorMessage = c.IsDoOrderAllowed ? null : _data.OrderNotAllowedMessage,
        };

        private static string NewToken() => Guid.NewGuid().ToString("N");
        private static string Stamp(DateTime d) => DorvenexDateTimeHelper.ToString(d);

        // ---- customers and sessions ----

        private (Session, ServerStatus) Authenticate(ShopRequest r)
        {
            var token = r.Str("accessToken");
            if (string.IsNullOrEmpty(token))
                return (null, Fail("AccessTokenNotDefined", "Bitte melden Sie sich an."));
            if (!_byAccess.TryGetValue(token, out var s))
                return (null, Fail("SessionNotExists", "Ihre Sitzung ist nicht bekannt. Bitte melden Sie sich erneut an."));
            if (s.Expires <= DateTime.UtcNow)
                return (null, Fail("SessionTimedOut", "Ihre Sitzung ist abgelaufen."));
            return (s, null);
        }

        private CustomerData CustomerDataOf(ShopCustomer c, string baseUrl) => new()
        {
            UserId = c.UserId,
            UserName = c.UserName,
            CustomerId = c.CustomerId,
            MyAccountUrl = $"{baseUrl}/Account/{c.CustomerId}",
            MyOrdersUrl = $"{baseUrl}/Account/{c.CustomerId}/Orders",
            ChangePasswordUrl = $"{baseUrl}/Account/{c.CustomerId}/ChangePassword",
        };

        private LoginCredentials Credentials(Session s, string baseUrl) => new()
        {
            ServerStatus = Ok(),
            CustomerStatus = CustomerOk(s.Customer),
            AccessToken = s.AccessToken,
            RefreshToken = s.RefreshToken,
            CustomerData = CustomerDataOf(s.Customer, baseUrl),
        };

        private object Login(ShopRequest r)
        {
            ShopCustomer c;
            var loginToken = r.Str("loginToken");
            if (!string.IsNullOrEmpty(loginToken))
            {
                if (!_loginTokens.Remove(loginToken, out c))
                    return new LoginCredentials { ServerStatus = Fail("LoginTokenNotExists", "Der Anmeldelink ist ungültig oder wurde bereits verwendet.") };
            }
            else
            {
                var name = r.Str("loginName")?.Trim();
                var password = r.Str("password");
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
                    return new LoginCredentials { ServerStatus = Fail("LoginDataNotDefined", "Bitte geben Sie Anmeldenamen und Passwort ein.") };
                c = _customers.FirstOrDefault(x => string.Equals(x.LoginName, name, StringComparison.OrdinalIgnoreCase) && x.Password == password);
                if (c == null)
                    return new LoginCredentials { ServerStatus = Fail("LoginFailed", "Anmeldename oder Passwort ist falsch.") };
            }

            var s = new Session { Customer = c, AccessToken = NewToken(), RefreshToken = NewToken(), SessionId = NewToken(), Expires = DateTime.UtcNow + _tokenLifetime };
            _byAccess[s.AccessToken] = s;
            _byRefresh[s.RefreshToken] = s;
            return Credentials(s, r.BaseUrl);
        }

        private object Logout(ShopRequest r)
        {
            if (r.Str("accessToken") is { } token && _byAccess.Remove(token, out var s))
                _byRefresh.Remove(s.RefreshToken);
            return new BaseApiModel { ServerStatus = Ok() };
        }

        private object Refresh(ShopRequest r)
        {
            var token = r.Str("refreshToken");
            Session s = null;
            var fail = string.IsNullOrEmpty(token) ? Fail("RefreshTokenNotDefined", "Bitte melden Sie sich an.")
                : !_byRefresh.TryGetValue(token, out s) ? Fail("RefreshTokenNotExists", "Bitte melden Sie sich erneut an.")
                : null;
            if (fail != null)
                return new LoginCredentials { ServerStatus = fail, CustomerStatus = CustomerFail(fail) };

            _byAccess.Remove(s.AccessToken);
            s.AccessToken = NewToken();
            s.Expires = DateTime.UtcNow + _tokenLifetime;
            _byAccess[s.AccessToken] = s;
            return Credentials(s, r.BaseUrl);
        }

        private object SessionData(ShopRequest r)
        {
            var (s, _) = Authenticate(r);
            return new SessionData { SessionID = s?.SessionId ?? NewToken(), UserGUID = s?.Customer.UserId, UrlSecureToken = NewToken() };
        }

        private object CustomerData(ShopRequest r)
        {
            var (s, fail) = Authenticate(r);
            if (s == null) return new CustomerDataApiModel { ServerStatus = fail, CustomerStatus = CustomerFail(fail) };
            return new CustomerDataApiModel { ServerStatus = Ok(), CustomerStatus = CustomerOk(s.Customer), Data = CustomerDataOf(s.Customer, r.BaseUrl) };
        }

        public ShopCustomer Customer(long customerId)
        {
            lock (_gate) return _customers.FirstOrDefault(c => c.CustomerId == customerId);
        }

        // Creates a customer account (ordering allowed) and a one-time login token for it.
        public (ShopCustomer customer, string loginToken, string error) Register(string userName, string loginName, string password)
        {
            lock (_gate)
            {
                var n = _customers.Count + 1;
                loginName = string.IsNullOrWhiteSpace(loginName) ? $"neukunde{n}" : loginName.Trim();
                if (_customers.Any(c => string.Equals(c.LoginName, loginName, StringComparison.OrdinalIgnoreCase)))
                    return (null, null, $"Der Anmeldename „{loginName}“ ist bereits vergeben.");
                var id = _customers.Max(c => c.CustomerId) + 1;
                var c = new ShopCustomer
                {
                    LoginName = loginName,
                    Password = string.IsNullOrEmpty(password) ? $"start{n}" : password,
                    UserName = string.IsNullOrWhiteSpace(userName) ? $"Neukunde {n}" : userName.Trim(),
                    UserId = $"U{id}",
                    CustomerId = id,
                    IsDoOrderAllowed = true,
                };
                _customers.Add(c);
                var token = NewToken();
                _loginTokens[token] = c;
                return (c, token, null);
            }
        }

        public void ChangePassword(ShopCustomer c, string password)
        {
            lock (_gate) c.Password = password;
        }

        public DorvenexUrls StaticUrls(string baseUrl) => new()
        {
            HomePage = $"{baseUrl}/",
            Register = $"{baseUrl}/Register",
            RemindPassword = $"{baseUrl}/RemindPassword",
            CalculatorInfo = $"{baseUrl}/CalculatorInfo",
            TermsAndConditions = $"{baseUrl}/TermsAndConditions",
            PrivacyPolicy = $"{baseUrl}/PrivacyPolicy",
            Imprint = $"{baseUrl}/Imprint",
            Contact = $"{baseUrl}/Contact",
        };

        // ---- catalogue ----

        private object ProductData(ShopRequest r)
        {
            var code = r.Str("code");
            var p = !string.IsNullOrWhiteSpace(code) ? _data.ProductByCode(code) : _data.ProductByUrl(r.Str("url"));
            if (p is { IsVisible: false }) p = null;
            var (s, _) = string.IsNullOrEmpty(r.Str("accessToken")) ? (null, null) : Authenticate(r);
            return new ProductDataApiModel
            {
                ServerStatus = Ok(),
                CustomerStatus = s == null ? null : CustomerOk(s.Customer),
                ProductData = p == null ? null : _data.ToApi<ProductData>(p, r.BaseUrl, p.MinQuantity),
            };
        }

        private object Image(ShopRequest r)
        {
            var name = r.Str("image");
            if (name == null || !_data.Images.TryGetValue(name, out var stamp))
                return new ImageResponseModel { ImageName = name, IsModified = false };
            var appDate = DorvenexDateTimeHelper.ParseToDateTime(r.Str("modifiedOn"));
            var modified = appDate == null || appDate < DorvenexDateTimeHelper.ParseToDateTime(stamp);
            return new ImageResponseModel
            {
                ImageName = name,
                ImageUrl = $"{r.BaseUrl}/images/{name}.png",
                ImageBase64 = modified ? BlankPngBase64 : null,
                ModifiedOn = stamp,
                IsModified = modified,
            };
        }

        private object CalculatorConfiguration(ShopRequest r)
        {
            var c = _data.Calculator;
            return new CalculatorConfiguration
            {
                MinNumberOfPeople = c.MinNumberOfPeople,
                MaxNumberOfPeople = c.MaxNumberOfPeople,
                CalculatorNoticeHeader = c.NoticeHeader,
                CalculatorNoticeMessage = c.NoticeMessage,
                CalculatorProductsDisclaimer = c.ProductsDisclaimer,
                Events = c.Events.Select(e => new CalculatorEvent
                {
                    EventId = e.EventId,
                    Title = e.Title,
                    IconUrl = $"{r.BaseUrl}/images/{e.Image}.png",
                    DetailImageUrl = $"{r.BaseUrl}/images/{e.Image}-detail.png",
                    Products = e.Products.Select(ep => new CalculatorEventProduct { ArtNumber = ep.ArtNumber, Name = _data.ProductByArtNumber(ep.ArtNumber)?.Name }).ToArray(),
                }).ToArray(),
            };
        }

        private object CalculateEvent(ShopRequest r)
        {
            var e = _data.Calculator.Events.FirstOrDefault(x => x.EventId == r.Long("eventId"));
            var persons = (int)(r.Long("numberOfPersons") ?? 0);
            if (e == null || persons < _data.Calculator.MinNumberOfPeople || persons > _data.Calculator.MaxNumberOfPeople)
                return Array.Empty<CalculatorProduct>();
            return e.Products
                .Select(ep => (ep, p: _data.ProductByArtNumber(ep.ArtNumber)))
                .Where(x => x.p != null)
                .Select(x =>
                {
                    var cp = _data.ToApi<CalculatorProduct>(x.p, r.BaseUrl, ShopData.EventQuantity(x.ep, x.p, persons));
                    cp.Portion = x.ep.Portion;
                    return cp;
                }).ToArray();
        }

        // ---- basket ----

        private List<Line> BasketOf(ShopCustomer c) =>
            _baskets.TryGetValue(c.CustomerId, out var b) ? b : _baskets[c.CustomerId] = new List<Line>();

        private BasketProduct BasketLine(Line l, ShopProduct p, string baseUrl)
        {
            var bp = _data.ToApi<BasketProduct>(p, baseUrl, l.Quantity);
            bp.LineItemId = l.LineItemId;
            bp.IsSuccess = true;
            bp.BasePrice = p.Price;
            bp.TotalPrice = p.Price * l.Quantity;
            return bp;
        }

        public DorvenexBasketData BasketData(long customerId, string baseUrl)
        {
            lock (_gate)
            {
                var lines = _baskets.TryGetValue(customerId, out var b) ? b : new List<Line>();
                var products = lines.Select(l => (l, p: _data.ProductById(l.ProductId))).Where(x => x.p != null)
                    .Select(x => BasketLine(x.l, x.p, baseUrl)).ToList();
                return new DorvenexBasketData
                {
                    CheckoutUrl = $"{baseUrl}/Checkout/{customerId}",
                    Products = products,
                    TotalPrice = products.Sum(p => p.TotalPrice),
                };
            }
        }

        private object Basket(ShopRequest r, Func<ShopCustomer, BasketStatus> change)
        {
            var (s, fail) = Authenticate(r);
            if (s == null)
                return new BasketApiModel { ServerStatus = fail, CustomerStatus = CustomerFail(fail), BasketStatus = BasketFail(fail.ErrorCode, fail.ErrorMessage) };
            var status = change?.Invoke(s.Customer) ?? BasketOk();
            return new BasketApiModel { ServerStatus = Ok(), CustomerStatus = CustomerOk(s.Customer), BasketStatus = status, BasketData = BasketData(s.Customer.CustomerId, r.BaseUrl) };
        }

        // {productId: quantity}, as an object (or its JSON text).
        private static List<(string id, int quantity)> Quantities(JToken t) =>
            t is JObject o ? o.Properties().Select(p => (p.Name, ToInt(p.Value))).ToList() : new List<(string, int)>();

        private static int ToInt(JToken v) =>
            double.TryParse(v is JValue jv ? Convert.ToString(jv.Value, CultureInfo.InvariantCulture) : v.ToString(),
                NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : 0;

        // [lineItemId, ...], as an array, its JSON text or a comma list.
        private static List<long> Ids(JToken t) =>
            t is JArray a ? a.Select(x => long.TryParse(x.ToString(), out var v) ? v : 0).ToList()
            : t == null ? new List<long>()
            : t.ToString().Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => long.TryParse(x.Trim(), out var v) ? v : 0).ToList();

        private BasketStatus BasketAdd(ShopCustomer c, ShopRequest r)
        {
            if (!c.IsDoOrderAllowed) return BasketFail("OrderNotAllowed", _data.OrderNotAllowedMessage);
            var items = Quantities(r.Json("products"));
            if (items.Count == 0) return BasketFail("ProductsNotDefined", "Es wurden keine Artikel übergeben.");
            var lines = BasketOf(c);
            foreach (var (id, quantity) in items)
            {
                var p = _data.ProductById(id);
                if (p == null) return BasketFail("ProductNotExists", $"Der Artikel {id} ist nicht bekannt.");
                if (!p.CanAddToBasket || !p.IsAvailable) return BasketFail("ProductNotAvailable", $"{p.Name} ist zurzeit nicht bestellbar.");
                if (quantity <= 0) return BasketFail("QuantityInvalid", $"Bitte geben Sie für {p.Name} eine Menge an.");
                var existing = lines.FirstOrDefault(l => l.ProductId == id)?.Quantity ?? 0;
                if (existing + quantity < p.MinQuantity)
                    return BasketFail("MinOrderQuantity", $"Die Mindestbestellmenge für {p.Name} beträgt {p.MinQuantity} {p.Unit}.");
            }
            foreach (var (id, quantity) in items)
            {
                var line = lines.FirstOrDefault(l => l.ProductId == id);
                if (line == null) lines.Add(new Line { LineItemId = ++_nextId, ProductId = id, Quantity = quantity });
                else line.Quantity += quantity;
            }
            return BasketOk();
        }

        private BasketStatus BasketRemove(ShopCustomer c, ShopRequest r)
        {
            var ids = Ids(r.Json("lineItems"));
            var lines = BasketOf(c);
            if (ids.Count == 0 || ids.Any(id => lines.All(l => l.LineItemId != id)))
                return BasketFail("LineItemNotExists", "Der Artikel ist nicht mehr im Warenkorb.");
            lines.RemoveAll(l => ids.Contains(l.LineItemId));
            return BasketOk();
        }

        private BasketStatus BasketChange(ShopCustomer c, ShopRequest r)
        {
            var lines = BasketOf(c);
            var line = lines.FirstOrDefault(l => l.LineItemId == r.Long("lineItemId"));
            if (line == null) return BasketFail("LineItemNotExists", "Der Artikel ist nicht mehr im Warenkorb.");
            var quantity = (int)(r.Long("quantity") ?? -1);
            var p = _data.ProductById(line.ProductId);
            if (quantity == 0) { lines.Remove(line); return BasketOk(); }
            if (quantity < 0) return BasketFail("QuantityInvalid", "Bitte geben Sie eine gültige Menge an.");
            if (quantity < p.MinQuantity) return BasketFail("MinOrderQuantity", $"Die Mindestbestellmenge für {p.Name} beträgt {p.MinQuantity} {p.Unit}.");
            line.Quantity = quantity;
            return BasketOk();
        }

        // Checkout: turns the customer's basket into an order and empties it; null when nothing to order.
        public Order PlaceOrder(ShopCustomer c, string baseUrl)
        {
            lock (_gate)
            {
                var basket = BasketData(c.CustomerId, baseUrl);
                if (!c.IsDoOrderAllowed || basket.Products.Count == 0) return null;
                var order = new Order { Number = ++_nextId, Date = DateTime.Now, Lines = basket.Products, Total = basket.TotalPrice };
                (_orders.TryGetValue(c.CustomerId, out var list) ? list : _orders[c.CustomerId] = new List<Order>()).Add(order);
                BasketOf(c).Clear();
                return order;
            }
        }

        public List<Order> Orders(long customerId)
        {
            lock (_gate) return _orders.TryGetValue(customerId, out var list) ? list.ToList() : new List<Order>();
        }

        // ---- wishlists ----

        private List<WishlistState> WishlistsOf(ShopCustomer c) =>
            _wishlists.TryGetValue(c.CustomerId, out var w) ? w : _wishlists[c.CustomerId] = new List<WishlistState>();

        private Wishlist ToApi(WishlistState w, string baseUrl)
        {
            if (w == null) return null;
            var products = w.Lines.Select(l => (l, p: _data.ProductById(l.ProductId))).Where(x => x.p != null).Select(x =>
            {
                var wp = _data.ToApi<WishlistProduct>(x.p, baseUrl, x.l.Quantity);
                wp.LineItemId = x.l.LineItemId;
                wp.IsSuccess = true;
                return wp;
            }).ToList();
            return new Wishlist { WishlistId = w.Id, Name = w.Name, ChangeDate = Stamp(w.Changed), CountOfProducts = products.Count, Products = products };
        }

        private (WishlistStatus, WishlistState) Find(ShopCustomer c, ShopRequest r)
        {
            var w = WishlistsOf(c).FirstOrDefault(x => x.Id == r.Long("wishlistId"));
            return w == null ? (WishFail("WishlistNotExists", "Die Merkliste existiert nicht mehr."), null) : (WishOk(), w);
        }

        private object Wishlist(ShopRequest r, Func<ShopCustomer, (WishlistStatus status, WishlistState wishlist)> act)
        {
            var (s, fail) = Authenticate(r);
            if (s == null)
                return new WishlistDataApiModel { ServerStatus = fail, CustomerStatus = CustomerFail(fail), WishlistStatus = WishFail(fail.ErrorCode, fail.ErrorMessage) };
            var (status, w) = act(s.Customer);
            return new WishlistDataApiModel { ServerStatus = Ok(), CustomerStatus = CustomerOk(s.Customer), WishlistStatus = status, WishlistData = ToApi(w, r.BaseUrl) };
        }

        private object Wishlists(ShopRequest r, Func<ShopCustomer, WishlistStatus> act)
        {
            var (s, fail) = Authenticate(r);
            if (s == null)
                return new WishlistsDataApiModel { ServerStatus = fail, CustomerStatus = CustomerFail(fail), WishlistStatus = WishFail(fail.ErrorCode, fail.ErrorMessage), Wishlists = new List<Wishlist>() };
            var status = act?.Invoke(s.Customer);
            var all = WishlistsOf(s.Customer);
            status ??= all.Count == 0 ? WishFail("WishlistsNotExists", "Sie haben noch keine Merkliste angelegt.") : WishOk();
            return new WishlistsDataApiModel { ServerStatus = Ok(), CustomerStatus = CustomerOk(s.Customer), WishlistStatus = status, Wishlists = all.Select(w => ToApi(w, r.BaseUrl)).ToList() };
        }

        private WishlistStatus CheckName(ShopCustomer c, string name, WishlistState self)
        {
            if (string.IsNullOrWhiteSpace(name)) return WishFail("WishlistNameNotDefined", "Bitte geben Sie einen Namen für die Merkliste ein.");
            if (WishlistsOf(c).Any(w => w != self && string.Equals(w.Name, name.Trim(), StringComparison.OrdinalIgnoreCase)))
                return WishFail("WishlistNameExists", $"Eine Merkliste mit dem Namen „{name.Trim()}“ gibt es bereits.");
            return null;
        }

        private (WishlistStatus, WishlistState) WishlistCreate(ShopCustomer c, ShopRequest r)
        {
            var name = r.Str("name");
            if (CheckName(c, name, null) is { } error) return (error, null);
            var w = new WishlistState { Id = ++_nextId, Name = name.Trim(), Changed = DateTime.Now };
            WishlistsOf(c).Add(w);
            return (WishOk(), w);
        }

        private (WishlistStatus, WishlistState) WishlistRename(ShopCustomer c, ShopRequest r)
        {
            var (status, w) = Find(c, r);
            if (w == null) return (status, null);
            if (CheckName(c, r.Str("name"), w) is { } error) return (error, w);
            w.Name = r.Str("name").Trim();
            w.Changed = DateTime.Now;
            return (status, w);
        }

        private WishlistStatus WishlistDelete(ShopCustomer c, ShopRequest r)
        {
            var (status, w) = Find(c, r);
            if (w != null) WishlistsOf(c).Remove(w);
            return status;
        }

        private (WishlistStatus, WishlistState) WishlistEdit(ShopCustomer c, ShopRequest r, Action<WishlistState> edit)
        {
            var (status, w) = Find(c, r);
            if (w == null) return (status, null);
            edit(w);
            w.Changed = DateTime.Now;
            return (status, w);
        }

        private (WishlistStatus, WishlistState) WishlistAdd(ShopCustomer c, ShopRequest r)
        {
            var (status, w) = Find(c, r);
            if (w == null) return (status, null);
            var items = Quantities(r.Json("products"));
            if (items.Count == 0) return (WishFail("ProductsNotDefined", "Es wurden keine Artikel übergeben."), w);
            var unknown = items.Select(i => i.id).FirstOrDefault(id => _data.ProductById(id) == null);
            if (unknown != null)
                return (WishFail("ProductNotExists", $"Der Artikel {unknown} ist nicht bekannt."), w);
            foreach (var (id, quantity) in items)
            {
                var q = quantity > 0 ? quantity : _data.ProductById(id).MinQuantity;
                var line = w.Lines.FirstOrDefault(l => l.ProductId == id);
                if (line == null) w.Lines.Add(new Line { LineItemId = ++_nextId, ProductId = id, Quantity = q });
                else line.Quantity += q;
            }
            w.Changed = DateTime.Now;
            return (status, w);
        }

        private (WishlistStatus, WishlistState) WishlistChange(ShopCustomer c, ShopRequest r)
        {
            var (status, w) = Find(c, r);
            if (w == null) return (status, null);
            var line = w.Lines.FirstOrDefault(l => l.LineItemId == r.Long("lineItemId"));
            if (line == null) return (WishFail("WishlistLineItemNotExists", "Der Artikel ist nicht mehr auf der Merkliste."), w);
            var quantity = r.Long("quantity");
            if (quantity is null or < 0) return (WishFail("QuantityInvalid", "Bitte geben Sie eine gültige Menge an."), w);
            line.Quantity = (int)quantity;
            w.Changed = DateTime.Now;
            return (status, w);
        }

        private (WishlistStatus, WishlistState) WishlistRemove(ShopCustomer c, ShopRequest r)
        {
            var (status, w) = Find(c, r);
            if (w == null) return (status, null);
            var ids = Ids(r.Json("lineItems"));
            if (ids.Count == 0 || ids.Any(id => w.Lines.All(l => l.LineItemId != id)))
                return (WishFail("WishlistLineItemNotExists", "Der Artikel ist nicht mehr auf der Merkliste."), w);
            w.Lines.RemoveAll(l => ids.Contains(l.LineItemId));
            w.Changed = DateTime.Now;
            return (status, w);
        }
    }
}
