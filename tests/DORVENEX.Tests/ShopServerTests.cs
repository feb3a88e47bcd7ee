using System;
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.API.Services;
using DORVENEX.API.Services.Utils;
using DORVENEX.Common.Services;
using Xunit;

namespace DORVENEX.Tests
{
    // Drives the web shop stand-in (stubs/ShopServer), started in-process, through the API's own services.
    public class ShopServerTests
    {
        [Fact]
        public async Task LoginBasketWishlistAndCalculatorWorkAgainstTheShop()
        {
            var app = ShopServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await app.StartAsync();
            var previous = Environment.GetEnvironmentVariable("DORVENEX_SHOP_URL");
            try
            {
                Environment.SetEnvironmentVariable("DORVENEX_SHOP_URL", app.Urls.First());
                var handlers = new RestServiceTests.FakeHandlers();
                var device = new RestServiceTests.FakeDevice();
                var rest = new RestService(handlers, handlers, device, device);
                var urls = new ApiUrlProvider();

                var auth = new RestAuthService(rest, urls);
                Assert.Equal("LoginFailed", (await auth.Login("mueller", "falsch")).ServerStatus.ErrorCode);
                var login = await auth.Login("mueller", "grill123");
                Assert.True(login.ServerStatus.IsSuccess && login.CustomerStatus.IsDoOrderAllowed);
                Assert.Equal(5001, login.CustomerData.CustomerId);

                var basket = new RestBasketService(rest, urls);
                Assert.False((await basket.AddToBasket(login.AccessToken, "2001", 2)).Data.BasketStatus.IsSuccess); // minimum is 3
                await basket.AddToBasket(login.AccessToken, "2001", 3);
                var data = (await basket.AddToBasket(login.AccessToken, "1001", 2)).Data;
                Assert.True(data.BasketStatus.IsSuccess);
                Assert.Equal(3 * 7.49m + 2 * 6.99m, data.TotalPrice);
                Assert.Equal(2, data.Products.Count);

                var wishlists = new RestWishlistService(rest, urls);
                Assert.Equal("WishlistsNotExists", (await wishlists.GetWishlists(login.AccessToken)).Data.WishlistStatus.ErrorCode);
                var wishlist = (await wishlists.CreateWishlist(login.AccessToken, "Sommerfest")).Data;
                Assert.True(wishlist.WishlistStatus.IsSuccess);
                Assert.Equal("Sommerfest", wishlist.Wishlist.Name);

                var products = await new RestCalculatorService(rest, urls, new MemoryCacheService()).CalculateEvent(1, 10);
                Assert.Equal(3, products.Single(p => p.ArtNumber == "20001").Quantity); // 10 x 0.2 = 2, raised to the minimum 3
                Assert.Equal(2, products.Single(p => p.ArtNumber == "20002").Quantity); // 10 x 0.125 = 1.25, rounded up

                Assert.Equal("AccessTokenNotDefined", (await basket.GetBasket(null)).ServerStatus.ErrorCode);
                Assert.DoesNotContain(handlers.Calls, call => call.Item1 == "show" || call.Item1 == "code");
            }
            finally
            {
                Environment.SetEnvironmentVariable("DORVENEX_SHOP_URL", previous);
                await app.StopAsync();
                await app.DisposeAsync();
            }
        }
    }
}
