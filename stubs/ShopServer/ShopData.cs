// Stand-in for the wholesale web shop: the shop's data (customers, catalogue, calculator events,
// texts), read once from shop.json beside the program, and the catalogue's conversion into the
// app's own API reply models.
using DORVENEX.API.Models;
using Newtonsoft.Json;

namespace ShopServer
{
    public class ShopCustomer
    {
        public string LoginName { get; set; }
        public string Password { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public long CustomerId { get; set; }
        public bool IsDoOrderAllowed { get; set; }
    }

    public class ShopProduct
    {
        public string ProductId { get; set; }
        public string ArtNumber { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string ItemsInUnit { get; set; }
        public int MinOrderQuantity { get; set; } = 1;
        public decimal Price { get; set; }
        public string Description { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsAvailable { get; set; } = true;
        public bool CanAddToBasket { get; set; } = true;

        public int MinQuantity => Math.Max(1, MinOrderQuantity);
    }

    public class ShopCategory
    {
        public long ObjectId { get; set; }
        public string CategoryId { get; set; }
        public string Name { get; set; }
        public string Alias { get; set; }
        public List<string> Products { get; set; } = new();
        public List<ShopCategory> SubCategories { get; set; } = new();

        public IEnumerable<ShopCategory> Self() => new[] { this }.Concat(SubCategories.SelectMany(c => c.Self()));
    }

    public class ShopEventProduct
    {
        public string ArtNumber { get; set; }
        public decimal PerPerson { get; set; }
        public string Portion { get; set; }
    }

    public class ShopEvent
    {
        public long EventId { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public List<ShopEventProduct> Products { get; set; } = new();
    }

    public class ShopCalculator
    {
        public int MinNumberOfPeople { get; set; }
        public int MaxNumberOfPeople { get; set; }
        public string NoticeHeader { get; set; }
        public string NoticeMessage { get; set; }
        public string ProductsDisclaimer { get; set; }
        public List<ShopEvent> Events { get; set; } = new();
    }

    public class ShopPage
    {
        public string Title { get; set; }
        public List<string> Paragraphs { get; set; } = new();
    }

    public class ShopData
    {
        public string ShopName { get; set; }
        public int AccessTokenLifetimeSeconds { get; set; } = 1800;
        public List<ShopCustomer> Customers { get; set; } = new();
        public string OrderNotAllowedMessage { get; set; }
        public List<ShopProduct> Products { get; set; } = new();
        public List<ShopCategory> Categories { get; set; } = new();
        public CategorySortOrders SortOrders { get; set; }
        public List<string> HotSearches { get; set; } = new();
        public Dictionary<string, string> SearchQueryParameters { get; set; } = new();
        public Dictionary<string, string> Images { get; set; } = new();
        public Dictionary<string, List<string>> Texts { get; set; } = new();
        public ShopCalculator Calculator { get; set; }
        public Dictionary<string, ShopPage> Pages { get; set; } = new(StringComparer.OrdinalIgnoreCase);

        public static ShopData Load()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "shop.json");
            return JsonConvert.DeserializeObject<ShopData>(File.ReadAllText(path));
        }

        public IEnumerable<ShopCategory> AllCategories => Categories.SelectMany(c => c.Self());

        public ShopProduct ProductById(string productId) => Products.FirstOrDefault(p => p.ProductId == productId);

        public ShopProduct ProductByArtNumber(string artNumber) =>
            Products.FirstOrDefault(p => string.Equals(p.ArtNumber, artNumber?.Trim(), StringComparison.OrdinalIgnoreCase));

        public ShopProduct ProductByCode(string code) =>
            Products.FirstOrDefault(p => p.Code == code?.Trim()) ?? ProductByArtNumber(code);

        // A product page URL: matched by its /Products/{ArtNumber} path, whatever host or query.
        public ShopProduct ProductByUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            var path = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.AbsolutePath : url.Split('?', '#')[0];
            const string marker = "/Products/";
            var at = path.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            if (at < 0) return null;
            return ProductByArtNumber(Uri.UnescapeDataString(path.Substring(at + marker.Length).Trim('/')));
        }

        // The products of a category and of all its sub-categories, in data order.
        public List<ShopProduct> ProductsOf(ShopCategory category) =>
            category.Self().SelectMany(c => c.Products).Distinct()
                .Select(ProductByArtNumber).Where(p => p != null && p.IsVisible).ToList();

        public ShopCategory CategoryOf(ShopProduct product) =>
            AllCategories.FirstOrDefault(c => c.Products.Contains(product.ArtNumber));

        public T ToApi<T>(ShopProduct p, string baseUrl, int quantity) where T : Product, new() => new T
        {
            ProductId = p.ProductId,
            Name = p.Name,
            ArtNumber = p.ArtNumber,
            ItemsInUnit = p.ItemsInUnit,
            Unit = p.Unit,
            Quantity = quantity,
            MinOrderQuantity = p.MinQuantity,
            Icon = $"{baseUrl}/images/{p.ArtNumber}.png",
            DetailsPageUrl = $"{baseUrl}/Products/{p.ArtNumber}",
            IsVisible = p.IsVisible,
            IsAvailable = p.IsAvailable,
            CanAddToBasket = p.CanAddToBasket && p.IsAvailable,
        };

        public Category ToApi(ShopCategory c, string baseUrl, string parentPath = null)
        {
            var path = parentPath == null ? c.Alias : $"{parentPath}/{c.Alias}";
            return new Category
            {
                Name = c.Name,
                CategoryType = "Category",
                CategoryId = c.CategoryId,
                ObjectId = c.ObjectId,
                Alias = c.Alias,
                Path = path,
                SfUrl = $"{baseUrl}/Categories/{c.ObjectId}",
                SubCategories = c.SubCategories.Select(s => ToApi(s, baseUrl, path)).ToList(),
            };
        }

        // Quantity for an event: persons times the portion per person, rounded up to whole units
        // and never under the product's minimum order quantity.
        public static int EventQuantity(ShopEventProduct ep, ShopProduct p, int persons) =>
            Math.Max(p.MinQuantity, (int)Math.Ceiling(persons * ep.PerPerson));
    }
}
