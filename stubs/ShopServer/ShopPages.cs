// Stand-in for the wholesale web shop: the plain HTML pages the app's web views load (home page
// with app links, product lists, product pages, search results, checkout, registration, password
// reminder, account and info pages) and the placeholder images. Links are absolute URLs.
using System.Globalization;

namespace ShopServer
{
    public static class ShopPages
    {
        public const string AppUrl = "https://dorvenex-app/";
        private const string ShopAction = "/epages/Dorvenex.sf?ObjectPath=/Shops/Dorvenex&ViewAction=";

        public static readonly byte[] BlankPng = Convert.FromBase64String(Shop.BlankPngBase64);

        public static void Map(WebApplication app, Shop shop)
        {
            var data = shop.Data;

            app.MapGet("/", (HttpContext ctx) => Page(Home(data, Base(ctx))));

            app.MapGet("/Categories/{id:long}", (long id, HttpContext ctx) =>
            {
                var c = data.AllCategories.FirstOrDefault(x => x.ObjectId == id);
                return c == null ? NotFound("Kategorie nicht gefunden") : Page(ProductList(data, c, ctx));
            });

            app.MapGet("/Products/{artNumber}", (string artNumber, HttpContext ctx) =>
            {
                var p = data.ProductByArtNumber(artNumber);
                return p is not { IsVisible: true } ? NotFound("Artikel nicht gefunden") : Page(Product(data, p, Base(ctx)));
            });

            app.MapGet("/Search", (HttpContext ctx) => Page(Search(data, Query(ctx, "query"), Base(ctx))));

            app.MapGet("/Checkout/{id:long}", (long id, HttpContext ctx) =>
                shop.Customer(id) is { } c ? Page(Checkout(shop, c, Base(ctx))) : NotFound("Warenkorb nicht gefunden"));

            app.MapGet("/Checkout/{id:long}/Order", (long id, HttpContext ctx) =>
            {
                var b = Base(ctx);
                if (shop.Customer(id) is not { } c) return NotFound("Warenkorb nicht gefunden");
                var order = shop.PlaceOrder(c, b);
                if (order == null)
                    return Page(Html("Keine Bestellung", P("Es wurde keine Bestellung aufgegeben: der Warenkorb ist leer oder das Bestellen ist nicht freigeschaltet."),
                        Pa(A(b + ShopAction + "ViewDorvenexAppRedirectBasket", "Zurück zur App"))));
                return Page(Html("Bestellung abgeschlossen",
                    P($"Vielen Dank, {c.UserName}! Ihre Bestellung Nr. {order.Number} über {Euro(order.Total)} ist eingegangen."),
                    List(order.Lines.Select(l => E($"{l.Quantity} × {l.Name} – {Euro(l.TotalPrice)}"))),
                    Pa(A(b + ShopAction + "ViewDorvenexAppRedirectBasket&TextInfoKey=OrderSuccessMessage", "Zurück zur App"))));
            });

            app.MapGet("/Register", (HttpContext ctx) => Page(Html("Registrieren",
                P("Als gewerblicher Kunde können Sie hier ein Kundenkonto anlegen."),
                $"<form method=\"get\" action=\"{E(Base(ctx))}/Register/Create\">\n<p>Firma: <input name=\"name\"></p>\n<p>Anmeldename: <input name=\"loginName\"></p>\n<p>Passwort: <input name=\"password\" type=\"password\"></p>\n<p><button type=\"submit\">Kundenkonto anlegen</button></p>\n</form>",
                Pa(A(Base(ctx) + "/Register/Create", "Kundenkonto mit vergebenen Zugangsdaten anlegen")),
                Pa(A(Base(ctx) + "/TermsAndConditions", "AGB lesen")))));

            app.MapGet("/Register/Create", (HttpContext ctx) =>
            {
                var b = Base(ctx);
                var (c, token, error) = shop.Register(Query(ctx, "name"), Query(ctx, "loginName"), Query(ctx, "password"));
                if (c == null)
                    return Page(Html("Registrierung fehlgeschlagen", P(error), Pa(A(b + "/Register", "Zurück zur Registrierung"))));
                return Page(Html("Kundenkonto angelegt",
                    P($"Willkommen, {c.UserName}! Ihr Kundenkonto Nr. {c.CustomerId} ist angelegt."),
                    P($"Anmeldename: {c.LoginName}"),
                    P($"Passwort: {c.Password}"),
                    Pa(A($"{b}{ShopAction}ViewDorvenexAppRedirectLogin&loginToken={token}", "Weiter zur App (angemeldet)"))));
            });

            app.MapGet("/RemindPassword", (HttpContext ctx) => Page(Html("Passwort vergessen",
                P("Geben Sie Ihren Anmeldenamen ein. Wir senden Ihnen einen Link, mit dem Sie ein neues Passwort vergeben können."),
                $"<form method=\"get\" action=\"{E(Base(ctx))}/RemindPassword/Send\">\n<p>Anmeldename: <input name=\"loginName\"></p>\n<p><button type=\"submit\">Link anfordern</button></p>\n</form>",
                Pa(A(Base(ctx) + "/RemindPassword/Send", "Link anfordern")))));

            app.MapGet("/RemindPassword/Send", (HttpContext ctx) =>
            {
                var name = Query(ctx, "loginName");
                return Page(Html("Link versendet",
                    P(string.IsNullOrWhiteSpace(name)
                        ? "Falls ein Kundenkonto zu Ihren Angaben existiert, haben wir Ihnen eine E-Mail gesendet."
                        : $"Falls ein Kundenkonto mit dem Anmeldenamen „{name}“ existiert, haben wir Ihnen eine E-Mail gesendet."),
                    Pa(A(Base(ctx) + "/RemindPassword", "Zurück"))));
            });

            app.MapGet("/Account/{id:long}", (long id, HttpContext ctx) => shop.Customer(id) is not { } c ? NotFound("Kundenkonto nicht gefunden")
                : Page(Html("Mein Konto",
                    P($"{c.UserName}, Kundennummer {c.CustomerId}, Anmeldename {c.LoginName}"),
                    P(c.IsDoOrderAllowed ? "Das Bestellen ist für Ihr Konto freigeschaltet." : shop.Data.OrderNotAllowedMessage),
                    List(new[] { A($"{Base(ctx)}/Account/{id}/Orders", "Meine Bestellungen"), A($"{Base(ctx)}/Account/{id}/ChangePassword", "Passwort ändern") }))));

            app.MapGet("/Account/{id:long}/Orders", (long id, HttpContext ctx) =>
            {
                if (shop.Customer(id) is not { } c) return NotFound("Kundenkonto nicht gefunden");
                var orders = shop.Orders(id);
                return Page(Html("Meine Bestellungen",
                    P(orders.Count == 0 ? "Sie haben noch keine Bestellungen aufgegeben." : $"{c.UserName}: {orders.Count} Bestellung(en)"),
                    orders.Count == 0 ? "" : List(orders.Select(o => E($"Nr. {o.Number} vom {o.Date:dd.MM.yyyy HH:mm}: {o.Lines.Count} Artikel, {Euro(o.Total)}"))),
                    Pa(A($"{Base(ctx)}/Account/{id}", "Mein Konto"))));
            });

            app.MapGet("/Account/{id:long}/ChangePassword", (long id, HttpContext ctx) =>
            {
                if (shop.Customer(id) is not { } c) return NotFound("Kundenkonto nicht gefunden");
                var password = Query(ctx, "newPassword");
                if (!string.IsNullOrEmpty(password)) shop.ChangePassword(c, password);
                return Page(Html("Passwort ändern",
                    P(string.IsNullOrEmpty(password) ? $"Neues Passwort für {c.LoginName}:" : "Ihr Passwort wurde geändert."),
                    $"<form method=\"get\" action=\"{E(Base(ctx))}/Account/{id}/ChangePassword\">\n<p>Neues Passwort: <input name=\"newPassword\" type=\"password\"></p>\n<p><button type=\"submit\">Speichern</button></p>\n</form>",
                    Pa(A($"{Base(ctx)}/Account/{id}", "Mein Konto"))));
            });

            app.MapGet("/images/{name}", (string name) => Results.Bytes(BlankPng, "image/png"));

            app.MapGet("/{page}", (string page, HttpContext ctx) => data.Pages.TryGetValue(page, out var p)
                ? Page(Html(p.Title, string.Join("\n", p.Paragraphs.Select(P)), Pa(A(Base(ctx) + "/", "Zur Startseite"))))
                : NotFound("Seite nicht gefunden"));
        }

        // The end pages of checkout and registration (the app stops the web view before them).
        public static IResult RedirectView(string action) => action switch
        {
            "ViewDorvenexAppRedirectBasket" => Page(Html("Zurück zur App", P("Die Kasse ist beendet."))),
            "ViewDorvenexAppRedirectLogin" => Page(Html("Zurück zur App", P("Sie werden in der App angemeldet."))),
            _ => null,
        };

        // ---- pages ----

        private static string Home(ShopData data, string b)
        {
            var parent = data.Categories.FirstOrDefault(c => c.SubCategories.Count > 0) ?? data.Categories[0];
            var lists = data.AllCategories.Where(c => c.Products.Count > 0).Take(2).ToList();
            var product = data.Products.First(p => p.IsVisible && p.MinOrderQuantity > 1);
            var ev = data.Calculator.Events[0];
            var hot = data.HotSearches.FirstOrDefault() ?? "Bier";
            string Link(string path, string text) => A(AppUrl + path, text);
            return Html(data.ShopName,
                P("Willkommen im Großhandel für Gastronomie, Vereine und Veranstalter."),
                P("Hier finden Sie Getränke, Grillgut und Partybedarf zu Großhandelspreisen."),
                "<h2>Sortiment</h2>",
                List(new[] { Link("category", "Alle Kategorien"), Link($"category/{parent.ObjectId}", $"Kategorie {parent.Name}") }
                    .Concat(lists.Select(c => Link($"productlist/{c.ObjectId}", $"Produktliste {c.Name}")))
                    .Append(Link("product/" + Uri.EscapeDataString($"{b}/Products/{product.ArtNumber}"), $"Artikel {product.Name}"))
                    .Append(Link($"search/{Uri.EscapeDataString(hot)}", $"Suche nach „{hot}“"))
                    .Append(Link("scanner", "Barcode scannen"))),
                "<h2>Mengenrechner</h2>",
                List(new[]
                {
                    Link("calculator", "Mengenrechner"),
                    Link($"calculator/{ev.EventId}", $"Mengenrechner {ev.Title}"),
                    Link($"calculator/25/{ev.EventId}", $"{ev.Title} für 25 Personen"),
                    Link("CalculatorInfo", "So funktioniert der Mengenrechner"),
                }),
                "<h2>Ihr Einkauf</h2>",
                List(new[]
                {
                    Link("basket", "Warenkorb"), Link("wishlist", "Merklisten"), Link("account", "Mein Konto"),
                    Link("ProfileManagement", "Profil verwalten"), Link("Register", "Registrieren"), Link("RemindPassword", "Passwort vergessen"),
                }),
                "<h2>Service</h2>",
                List(new[]
                {
                    Link("Contact", "Kontakt"), Link("TermsAndConditions", "AGB"), Link("PrivacyPolicy", "Datenschutz"), Link("Imprint", "Impressum"),
                }));
        }

        private static string ProductList(ShopData data, ShopCategory c, HttpContext ctx)
        {
            var b = Base(ctx);
            var orders = data.SortOrders.SortOrders;
            var orderBy = Query(ctx, "OrderBy");
            var desc = Query(ctx, "OrderDesc");
            if (orderBy == null && orders.Count > 0)
            {
                var def = orders[Math.Clamp(data.SortOrders.DefaultSortOrderIndex, 0, orders.Count - 1)].QueryParameters;
                def.TryGetValue("OrderBy", out orderBy);
                def.TryGetValue("OrderDesc", out desc);
            }
            var products = data.ProductsOf(c);
            IEnumerable<ShopProduct> sorted = orderBy?.ToLowerInvariant() switch
            {
                "name" => products.OrderBy(p => p.Name, StringComparer.InvariantCultureIgnoreCase),
                "listprice" or "price" => products.OrderBy(p => p.Price),
                _ => products,
            };
            if (desc == "1" || string.Equals(desc, "true", StringComparison.OrdinalIgnoreCase)) sorted = sorted.Reverse();
            var active = orders.FirstOrDefault(o => o.QueryParameters.TryGetValue("OrderBy", out var ob) && ob == orderBy
                && (!o.QueryParameters.TryGetValue("OrderDesc", out var od) || od == (desc ?? "0")));

            return Html(c.Name,
                P($"{products.Count} Artikel" + (active != null ? $", sortiert nach: {active.Label}" : "")),
                c.SubCategories.Count == 0 ? "" : "<h2>Unterkategorien</h2>\n" + List(c.SubCategories.Select(s => A($"{b}/Categories/{s.ObjectId}", s.Name))),
                "<h2>" + E(data.SortOrders.Label) + "</h2>",
                List(orders.Select(o => A($"{b}/Categories/{c.ObjectId}?" + string.Join("&", o.QueryParameters.Select(kv => $"{Uri.EscapeDataString(kv.Key)}={Uri.EscapeDataString(kv.Value)}")), o.Label))),
                "<h2>Artikel</h2>",
                List(sorted.Select(p => ProductLine(p, b))));
        }

        private static string ProductLine(ShopProduct p, string b) =>
            A($"{b}/Products/{p.ArtNumber}", p.Name) + E($" – {p.ItemsInUnit}, {Euro(p.Price)}" + (p.CanAddToBasket && p.IsAvailable ? "" : " (nicht bestellbar)"));

        private static string Product(ShopData data, ShopProduct p, string b)
        {
            var category = data.CategoryOf(p);
            var related = category == null ? null : data.ProductsOf(category).FirstOrDefault(x => x != p);
            return Html(p.Name,
                P(p.Description),
                P($"Art.-Nr. {p.ArtNumber}, EAN {p.Code}"),
                P($"Verkaufseinheit: {p.Unit} ({p.ItemsInUnit}), Preis: {Euro(p.Price)} je {p.Unit}"),
                P($"Mindestbestellmenge: {p.MinQuantity} {p.Unit}"),
                P(p.CanAddToBasket && p.IsAvailable ? "Sofort lieferbar." : "Dieser Artikel ist zurzeit nicht bestellbar."),
                related == null ? "" : Pa(E("Das passt dazu: ") + A($"{b}/Products/{related.ArtNumber}", related.Name)),
                category == null ? "" : Pa(A($"{b}/Categories/{category.ObjectId}", $"Zurück zu {category.Name}")));
        }

        private static string Search(ShopData data, string query, string b)
        {
            var words = (query ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (words.Length == 0)
                return Html("Suche", P("Bitte geben Sie einen Suchbegriff ein."));
            var hits = data.Products.Where(p => p.IsVisible && words.All(w =>
                new[] { p.Name, p.ArtNumber, p.Code, p.Description, data.CategoryOf(p)?.Name }
                    .Any(f => f != null && f.Contains(w, StringComparison.OrdinalIgnoreCase)))).ToList();
            return Html($"Suchergebnisse für „{query.Trim()}“",
                P(hits.Count == 0 ? "Leider wurden keine passenden Artikel gefunden." : $"{hits.Count} Artikel gefunden."),
                hits.Count == 0 ? "" : List(hits.Select(p => ProductLine(p, b))));
        }

        private static string Checkout(Shop shop, ShopCustomer c, string b)
        {
            var basket = shop.BasketData(c.CustomerId, b);
            var cancel = Pa(A(b + ShopAction + "ViewDorvenexAppRedirectBasket", "Abbrechen und zurück zur App"));
            if (!c.IsDoOrderAllowed)
                return Html("Kasse", P(shop.Data.OrderNotAllowedMessage), cancel);
            if (basket.Products.Count == 0)
                return Html("Kasse", P("Ihr Warenkorb ist leer."), cancel);
            return Html("Kasse",
                P($"Bestellung für {c.UserName} (Kundennummer {c.CustomerId})"),
                List(basket.Products.Select(l => E($"{l.Quantity} × {l.Name} ({l.ItemsInUnit}) à {Euro(l.BasePrice)} = {Euro(l.TotalPrice)}"))),
                P($"Gesamtsumme: {Euro(basket.TotalPrice)} (netto)"),
                Pa(A($"{b}/Checkout/{c.CustomerId}/Order", "Jetzt zahlungspflichtig bestellen")),
                cancel);
        }

        // ---- helpers ----

        private static string Base(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}";

        // A query field; a name written as "amp;NAME" (an HTML-escaped link taken literally) counts too.
        public static string Query(HttpContext ctx, string name)
        {
            var v = ctx.Request.Query[name];
            if (v.Count == 0) v = ctx.Request.Query["amp;" + name];
            return v.Count == 0 ? null : v.ToString();
        }

        private static IResult Page(string html) => Results.Content(html, "text/html; charset=utf-8");

        private static IResult NotFound(string title) =>
            Results.Content(Html(title, P("Die angeforderte Seite gibt es nicht.")), "text/html; charset=utf-8", null, 404);

        private static string Html(string title, params string[] parts) =>
            $"<!DOCTYPE html>\n<html lang=\"de\">\n<head><meta charset=\"utf-8\"><title>{E(title)}</title></head>\n<body>\n<h1>{E(title)}</h1>\n"
            + string.Join("\n", parts.Where(p => p.Length > 0)) + "\n</body>\n</html>\n";

        private static string E(string s) => (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");

        private static string P(string text) => $"<p>{E(text)}</p>";

        private static string Pa(string markup) => $"<p>{markup}</p>";

        private static string A(string href, string text) => $"<a href=\"{E(href)}\">{E(text)}</a>";

        private static string List(IEnumerable<string> items) => "<ul>\n" + string.Join("\n", items.Select(i => $"<li>{i}</li>")) + "\n</ul>";

        private static string Euro(decimal d) => d.ToString("0.00", CultureInfo.InvariantCulture).Replace('.', ',') + " €";
    }
}
