// Stand-in for the wholesale web shop: the program. Start it with
//   dotnet run --project stubs/ShopServer -- --urls http://127.0.0.1:5080 [--token-lifetime SECONDS]
// It answers the app's API at /epages/Dorvenex.sf?ObjectPath=/Shops/Dorvenex&ViewAction=NAME (GET with
// the fields in the query, or POST with a JSON body) and serves the shop's HTML pages. Tests build it
// in-process with Program.Build(args) and start it with --urls http://127.0.0.1:0.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ShopServer
{
    public class Program
    {
        public static void Main(string[] args) => Build(args).Run();

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

            var data = ShopData.Load();
            var lifetime = builder.Configuration.GetValue<int?>("token-lifetime") ?? data.AccessTokenLifetimeSeconds;
            var shop = new Shop(data, TimeSpan.FromSeconds(lifetime));

            var app = builder.Build();
            app.MapMethods("/epages/Dorvenex.sf", new[] { "GET", "POST", "PUT", "DELETE" }, (Delegate)((HttpContext ctx) => Api(shop, ctx)));
            ShopPages.Map(app, shop);
            return app;
        }

        private static async Task<IResult> Api(Shop shop, HttpContext ctx)
        {
            var action = ShopPages.Query(ctx, "ViewAction");
            if (action != null && ShopPages.RedirectView(action) is { } view) return view;

            var request = new ShopRequest($"{ctx.Request.Scheme}://{ctx.Request.Host}");
            foreach (var (key, value) in ctx.Request.Query)
                request.Set(key.StartsWith("amp;") ? key.Substring(4) : key, value.ToString());

            var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            if (!string.IsNullOrWhiteSpace(body))
            {
                JToken json;
                try { json = JToken.Parse(body); }
                catch (JsonException) { return Json(Status("InvalidRequest", "Die Anfrage ist kein gültiges JSON."), 400); }
                if (json is JObject o)
                    foreach (var p in o.Properties()) request.Set(p.Name, p.Value);
            }

            var reply = shop.Handle(action, request);
            return reply == null ? Json(Status("ViewActionNotExists", $"Unbekannte Aktion: {action}"), 404) : Json(reply, 200);
        }

        private static object Status(string code, string message) =>
            new DORVENEX.API.Models.BaseApiModel { ServerStatus = new DORVENEX.API.Models.ServerStatus { IsSuccess = false, ErrorCode = code, ErrorMessage = message } };

        private static IResult Json(object reply, int status) =>
            Results.Content(JsonConvert.SerializeObject(reply), "application/json; charset=utf-8", null, status);
    }
}
