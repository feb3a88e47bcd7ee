// Stands in for Android's browser control behind Xamarin.Forms web views: a new Source is fetched
// over HTTP and shown as its title, text lines and links; following a link raises Navigating (the app
// may cancel it) and loads the page; redirects are followed the same way; each load ends with
// Navigated (Failure when the page could not be fetched). One cookie store serves all web views.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace DORVENEX.Host
{
    public class WebPage
    {
        public string Url;
        public string Title;
        public string Error;
        public List<string> Lines = new List<string>();
        public List<KeyValuePair<string, string>> Links = new List<KeyValuePair<string, string>>();
    }

    public static class WebViews
    {
        private const int MaxLines = 12;
        private const int MaxRedirects = 10;

        private static readonly ConditionalWeakTable<WebView, State> States = new ConditionalWeakTable<WebView, State>();
        /// <summary>
        /// Cookies for every web view are kept in this one in-process container. On Android, web
        /// view cookies are kept by the platform's CookieManager instead.
        /// </summary>
        private static readonly CookieContainer Cookies = new CookieContainer();
        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false });
        private static int _pending;

        /// <summary>Loads under way.</summary>
        public static int Pending
        {
            get { return _pending; }
        }

        /// <summary>Clears the cookie store's cookies of a site.</summary>
        public static void RemoveCookies(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                foreach (Cookie cookie in Cookies.GetCookies(uri))
                {
                    cookie.Expired = true;
                }
            }
        }

        /// <summary>The page a web view shows, null before its first load ends.</summary>
        public static WebPage PageOf(WebView view)
        {
            State state;
            return States.TryGetValue(view, out state) ? state.Page : null;
        }

        /// <summary>Starts loading the web view's Source when it is new; returns whether it did.</summary>
        public static bool LoadSource(WebView view)
        {
            State state = States.GetOrCreateValue(view);
            WebViewSource source = view.Source;
            var url = source as UrlWebViewSource;
            if (source == state.Source && url?.Url == state.SourceUrl)
            {
                return false;
            }
            state.Source = source;
            state.SourceUrl = url?.Url;

            if (url != null && !string.IsNullOrEmpty(url.Url))
            {
                Load(view, state, url.Url, source);
                return true;
            }
            var html = source as HtmlWebViewSource;
            if (html != null)
            {
                // Navigated is raised at once, inside LoadSource, with no Navigating before it. On
                // Android, Navigated comes later, once the page has finished loading.
                state.Serial++;
                state.Page = Parse(html.BaseUrl ?? string.Empty, html.Html ?? string.Empty);
                ((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, html.BaseUrl ?? string.Empty, WebNavigationResult.Success));
                return true;
            }
            return false;
        }

        /// <summary>The person taps a link: Navigating, and unless the app cancels, the page loads.</summary>
        public static string FollowLink(WebView view, string which)
        {
            WebPage page = PageOf(view);
            string url = null;
            int number;
            if (int.TryParse(which, out number))
            {
                if (page == null || number < 1 || number > page.Links.Count)
                {
                    return "no link " + which;
                }
                url = page.Links[number - 1].Value;
            }
            else
            {
                Uri baseUri;
                Uri absolute;
                Uri.TryCreate(page?.Url, UriKind.Absolute, out baseUri);
                if (!Resolve(baseUri, which, out absolute))
                {
                    return "no link " + which;
                }
                url = absolute.AbsoluteUri;
            }

            var source = new UrlWebViewSource { Url = url };
            if (Navigating(view, source, url))
            {
                Load(view, States.GetOrCreateValue(view), url, source);
            }
            return null;
        }

        private static bool Navigating(WebView view, WebViewSource source, string url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            ((IWebViewController)view).SendNavigating(args);
            return !args.Cancel;
        }

        private static async void Load(WebView view, State state, string url, WebViewSource source)
        {
            int serial = ++state.Serial;
            _pending++;
            try
            {
                WebNavigationResult result = WebNavigationResult.Success;
                WebPage page;
                try
                {
                    page = await Fetch(view, url, source, serial, state);
                }
                catch (Exception e)
                {
                    page = new WebPage { Url = url, Error = e is HttpRequestException || e is TaskCanceledException ? "not available" : e.Message };
                    result = WebNavigationResult.Failure;
                }
                if (page == null || serial != state.Serial)
                {
                    return;
                }
                state.Page = page;
                ((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, page.Url, result));
            }
            catch (Exception e)
            {
                Phone.ReportError(e);
            }
            finally
            {
                _pending--;
            }
        }

        /// <summary>Fetches a page, following redirects as navigations; null when one was cancelled.</summary>
        private static async Task<WebPage> Fetch(WebView view, string url, WebViewSource source, int serial, State state)
        {
            for (int redirects = 0; ; redirects++)
            {
                if (CrossConnectivity.IsSwitchedOff)
                {
                    await Task.Yield();
                    throw new HttpRequestException("offline");
                }
                using (HttpResponseMessage response = await Client.GetAsync(url))
                {
                    Uri location = response.Headers.Location;
                    int status = (int)response.StatusCode;
                    if (status >= 300 && status < 400 && location != null && redirects < MaxRedirects)
                    {
                        url = new Uri(new Uri(url), location).AbsoluteUri;
                        if (serial != state.Serial || !Navigating(view, new UrlWebViewSource { Url = url }, url))
                        {
                            return null;
                        }
                        continue;
                    }
                    string html = await response.Content.ReadAsStringAsync();
                    return Parse(url, html);
                }
            }
        }

        /// <summary>A page's title, visible text lines (link texts aside) and absolute links.</summary>
        public static WebPage Parse(string url, string html)
        {
            var page = new WebPage { Url = url };
            const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            Match title = Regex.Match(html, @"<title[^>]*>(.*?)</title>", Options);
            page.Title = title.Success ? Text(title.Groups[1].Value) : string.Empty;

            // Scripts and styles are dropped without being run. Any text or links a page builds
            // with JavaScript never appear, unlike Android's WebView, which runs them.
            string body = Regex.Replace(html, @"<!--.*?-->|<(script|style|head|template)\b.*?</\1\s*>", " ", Options);
            Uri baseUri;
            Uri.TryCreate(url, UriKind.Absolute, out baseUri);
            body = Regex.Replace(body, @"<a\b([^>]*)>(.*?)</a\s*>", m =>
            {
                Match href = Regex.Match(m.Groups[1].Value, @"href\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", Options);
                string target = WebUtility.HtmlDecode(href.Groups[1].Value + href.Groups[2].Value + href.Groups[3].Value).Trim();
                Uri absolute;
                // Links with "#" or "javascript:" targets are left out. Android's WebView would
                // scroll to the anchor or run the script instead.
                if (href.Success && target.Length > 0 && !target.StartsWith("#") && !target.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase)
                    && Resolve(baseUri, target, out absolute))
                {
                    page.Links.Add(new KeyValuePair<string, string>(Text(m.Groups[2].Value), absolute.AbsoluteUri));
                }
                return "\n";
            }, Options);
            body = Regex.Replace(body, @"<(br|p|div|h[1-6]|li|ul|ol|tr|table|section|article|header|footer|nav|form|button|label|dt|dd|hr)\b[^>]*>|</(p|div|h[1-6]|li|tr|button|label|dt|dd)\s*>", "\n", Options);
            foreach (string raw in body.Split('\n'))
            {
                string line = Text(raw);
                if (line.Length > 0)
                {
                    page.Lines.Add(line);
                }
            }
            // Only the first 12 text lines are kept, followed by "...". A real web view shows the
            // whole page, which can be scrolled.
            if (page.Lines.Count > MaxLines)
            {
                page.Lines.RemoveRange(MaxLines, page.Lines.Count - MaxLines);
                page.Lines.Add("...");
            }
            return page;
        }

        /// <summary>A link's address against the page's (a path is never a local file here).</summary>
        private static bool Resolve(Uri baseUri, string target, out Uri absolute)
        {
            bool resolved = baseUri != null && !baseUri.IsFile
                ? Uri.TryCreate(baseUri, target, out absolute)
                : Uri.TryCreate(target, UriKind.Absolute, out absolute);
            return resolved && !absolute.IsFile;
        }

        private static string Text(string html)
        {
            string text = Regex.Replace(html, "<[^>]*>", " ");
            return Regex.Replace(WebUtility.HtmlDecode(text), @"\s+", " ").Trim();
        }

        private class State
        {
            public WebViewSource Source;
            public string SourceUrl;
            public WebPage Page;
            public int Serial;
        }
    }
}
