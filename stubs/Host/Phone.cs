// Stands in for the Android phone a person holds: the platform's part of showing pages (which page
// is visible, Appearing/Disappearing as pages come and go, the navigation bar's renderers, the web
// views' loads) and the person's typed commands, each followed by letting the app settle.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using ZXing.Net.Mobile.Forms;
using Switch = Xamarin.Forms.Switch;

namespace DORVENEX.Host
{
    public class Phone
    {
        private static int _activeRequests;
        private static MeterListener _requests;

        private readonly Renderers _renderers;
        private readonly Dictionary<NavigationPageRenderer, Page> _laidOut = new Dictionary<NavigationPageRenderer, Page>();
        private readonly int _quietMilliseconds;
        private readonly int _maxMilliseconds;
        private List<Page> _shown = new List<Page>();

        public Phone(int width, int height)
        {
            _renderers = new Renderers(width, height);
            _quietMilliseconds = Setting("DORVENEX_HOST_QUIET_MS", 700);
            _maxMilliseconds = Setting("DORVENEX_HOST_MAX_MS", 30000);
            CountHttpRequests();
            UserDialogs.Instance.Shown += text => Output.Line("dialog: " + text);
        }

        /// <summary>Commands of the app's own (name, handler of the rest of the line).</summary>
        public Dictionary<string, Action<string>> Commands { get; } = new Dictionary<string, Action<string>>();

        /// <summary>Other names of the tabs (such as the app's tab kinds), giving a tab's index.</summary>
        public Func<string, int?> TabIndex { get; set; } = name => null;

        private static Application App
        {
            get { return Application.Current; }
        }

        public static void ReportError(Exception e)
        {
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Output.Line("error: " + e.GetType().Name + ": " + e.Message.Replace('\n', ' ').Replace("\r", string.Empty));
            Console.Error.WriteLine(e);
        }

        /// <summary>Settles the started app, shows the first screen, then runs typed commands until quit.</summary>
        public void Run()
        {
            Settle();
            PrintScreen();
            MainThread.StartReading();
            bool echo = Console.IsInputRedirected;
            while (!AndroidPlatform.QuitRequested)
            {
                string line = NextLine();
                if (line == null || line.Equals("quit", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                if (line.Length == 0)
                {
                    continue;
                }
                if (echo)
                {
                    Output.Line("> " + line);
                }
                try
                {
                    Execute(line);
                }
                catch (Exception e)
                {
                    ReportError(e);
                }
                Settle();
            }
        }

        /// <summary>The next typed line; the phone goes on running meanwhile. Null at the input's end.</summary>
        private string NextLine()
        {
            while (true)
            {
                bool ended;
                string line = MainThread.TakeInput(out ended);
                if (line != null)
                {
                    return line.Trim();
                }
                if (ended)
                {
                    return null;
                }
                bool acted = MainThread.RunPending(ReportError);
                acted |= PlatformPass();
                if (!acted)
                {
                    MainThread.Wait(50, true);
                }
            }
        }

        /// <summary>
        /// Runs the main thread until the app has been quiet for a while: no queued work, no page
        /// change, no web view loading and no HTTP request under way (at most the longest wait).
        /// </summary>
        public void Settle()
        {
            Stopwatch clock = Stopwatch.StartNew();
            long quietSince = 0;
            while (true)
            {
                bool acted = MainThread.RunPending(ReportError);
                acted |= PlatformPass();
                long now = clock.ElapsedMilliseconds;
                if (acted || Volatile.Read(ref _activeRequests) > 0 || WebViews.Pending > 0)
                {
                    quietSince = now;
                }
                if (now - quietSince >= _quietMilliseconds || now >= _maxMilliseconds)
                {
                    return;
                }
                MainThread.Wait(20, false);
            }
        }

        /// <summary>The pages on screen, outermost first: the top modal or main page down to the page shown.</summary>
        private static List<Page> VisibleChain()
        {
            var chain = new List<Page>();
            Page main = App?.MainPage;
            if (main == null)
            {
                return chain;
            }
            IReadOnlyList<Page> modals = main.Navigation.ModalStack;
            for (Page page = modals.Count > 0 ? modals[modals.Count - 1] : main; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
            {
                chain.Add(page);
            }
            return chain;
        }

        private static PopupPage TopPopup
        {
            get
            {
                var stack = PopupNavigation.Instance.PopupStack;
                return stack.Count > 0 ? stack[stack.Count - 1] : null;
            }
        }

        /// <summary>What the platform does as pages change: Appearing/Disappearing, renderers, web loads.</summary>
        private bool PlatformPass()
        {
            bool acted = false;
            List<Page> chain = VisibleChain();
            if (!chain.SequenceEqual(_shown))
            {
                List<Page> old = _shown;
                _shown = chain;
                acted = true;
                foreach (Page page in Enumerable.Reverse(old).Where(p => !chain.Contains(p)))
                {
                    Guard(() => page.SendDisappearing());
                }
                foreach (Page page in chain.Where(p => !old.Contains(p)))
                {
                    Guard(() => page.SendAppearing());
                }
                chain = VisibleChain();
            }

            foreach (NavigationPage navigation in chain.OfType<NavigationPage>())
            {
                Guard(() =>
                {
                    NavigationPageRenderer renderer = _renderers.Get(navigation);
                    Page laidOut;
                    if (!_laidOut.TryGetValue(renderer, out laidOut) || laidOut != navigation.CurrentPage)
                    {
                        _laidOut[renderer] = navigation.CurrentPage;
                        _renderers.Layout(renderer);
                    }
                });
            }

            var shownPages = new List<Page>();
            if (chain.Count > 0)
            {
                shownPages.Add(chain[chain.Count - 1]);
            }
            if (TopPopup != null)
            {
                shownPages.Add(TopPopup);
            }
            foreach (WebView web in shownPages.SelectMany(p => Screen.Descendants(p)).OfType<WebView>().ToList())
            {
                acted |= WebViews.LoadSource(web);
            }
            return acted;
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                ReportError(e);
            }
        }

        /// <summary>Renders what is on screen; taps reach the top popup when one is open.</summary>
        private Screen BuildScreen()
        {
            var screen = new Screen();
            List<Page> chain = VisibleChain();
            if (chain.Count == 0)
            {
                screen.Add("(no page)");
                return screen;
            }
            Page page = chain[chain.Count - 1];
            screen.Add("title: " + page.Title);
            NavigationPage navigation = chain.OfType<NavigationPage>().LastOrDefault();
            if (navigation != null)
            {
                Guard(() =>
                {
                    NavigationPageRenderer renderer = _renderers.Get(navigation);
                    _renderers.Layout(renderer);
                    string icon = _renderers.NavigationIconName(renderer);
                    if (icon != null && NavigationPage.GetHasNavigationBar(page))
                    {
                        screen.Add("close icon: " + icon);
                    }
                });
            }
            if (UserDialogs.Instance.IsLoading)
            {
                screen.Add("loading: " + UserDialogs.Instance.LoadingTitle);
            }
            screen.AddPage(page);

            PopupPage popup = TopPopup;
            if (popup != null)
            {
                var popupScreen = new Screen();
                popupScreen.AddPage(popup);
                screen.Add("popup: " + popup.Title);
                screen.Lines.AddRange(popupScreen.Lines.Select(l => "  " + l));
                screen.Items.Clear();
                screen.Items.AddRange(popupScreen.Items);
            }

            var tabs = chain[0] as TabbedPage;
            if (tabs != null)
            {
                screen.Add("tabs: " + string.Join(" | ", tabs.Children.Select(t => t == tabs.CurrentPage ? "*" + t.Title + "*" : t.Title)));
                if (popup == null)
                {
                    screen.Items.AddRange(tabs.Children.Select(t => new ScreenItem { Element = t, Text = t.Title, Kind = "tab" }));
                }
            }
            if (UserDialogs.Instance.HasOpenDialog)
            {
                screen.Add("dialog: " + UserDialogs.Instance.CurrentText);
            }
            return screen;
        }

        private void PrintScreen()
        {
            foreach (string line in BuildScreen().Lines)
            {
                Output.Line(line);
            }
        }

        private void Execute(string line)
        {
            int space = line.IndexOf(' ');
            string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();

            // An open dialog takes every touch; a popup covers the tab and navigation bars.
            bool touch = verb == "tap" || verb == "type" || verb == "tab" || verb == "link" || verb == "close" || verb == "scan";
            if (touch && UserDialogs.Instance.HasOpenDialog)
            {
                Output.Line("dialog open: " + UserDialogs.Instance.CurrentText);
                return;
            }
            if ((verb == "tab" || verb == "close") && TopPopup != null)
            {
                Output.Line("a popup is open");
                return;
            }

            switch (verb)
            {
                case "screen":
                    PrintScreen();
                    break;
                case "tap":
                    Tap(rest);
                    break;
                case "type":
                    Type(rest);
                    break;
                case "tab":
                    SelectTab(rest);
                    break;
                case "link":
                    FollowLink(rest);
                    break;
                case "back":
                    Back();
                    break;
                case "close":
                    Close();
                    break;
                case "answer":
                    if (!UserDialogs.Instance.HasOpenDialog)
                    {
                        Output.Line("no dialog");
                    }
                    else if (!UserDialogs.Instance.Answer(rest))
                    {
                        Output.Line("not an answer: " + rest);
                    }
                    break;
                case "cancel":
                    if (!UserDialogs.Instance.HasOpenDialog)
                    {
                        Output.Line("no dialog");
                    }
                    else if (!UserDialogs.Instance.Cancel())
                    {
                        Output.Line("cannot cancel");
                    }
                    break;
                case "scan":
                    Scan(rest);
                    break;
                case "offline":
                    CrossConnectivity.IsSwitchedOff = true;
                    break;
                case "online":
                    CrossConnectivity.IsSwitchedOff = false;
                    break;
                default:
                    Action<string> command;
                    if (Commands.TryGetValue(verb, out command))
                    {
                        command(rest);
                    }
                    else
                    {
                        Output.Line("unknown command: " + verb);
                    }
                    break;
            }
        }

        private void Tap(string text)
        {
            Screen screen = BuildScreen();
            List<ScreenItem> matches = screen.Matches(text, i => i.Kind != "entry" && i.Kind != "web" && i.Kind != "camera");
            if (matches.Count == 0)
            {
                // Else a link of the web page on screen, by its text.
                WebView web = ShownElements().OfType<WebView>().FirstOrDefault();
                var links = web != null ? WebViews.PageOf(web)?.Links : null;
                int link = links == null ? -1 : links.FindIndex(l => string.Equals(l.Key, text, StringComparison.OrdinalIgnoreCase));
                link = link >= 0 || links == null ? link : links.FindIndex(l => l.Key.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
                if (link >= 0)
                {
                    WebViews.FollowLink(web, (link + 1).ToString());
                    return;
                }
                Output.Line("not found: " + text);
                return;
            }
            Action tap = matches.Select(TapOf).FirstOrDefault(a => a != null);
            if (tap == null)
            {
                Output.Line("not tappable: " + matches[0].Text);
                return;
            }
            tap();
        }

        /// <summary>What a tap on the element does; null when it does nothing.</summary>
        private Action TapOf(ScreenItem item)
        {
            switch (item.Element)
            {
                case Page tab when item.Kind == "tab":
                    return () => ((TabbedPage)VisibleChain()[0]).CurrentPage = tab;
                case ToolbarItem toolbarItem:
                    return () => ((IMenuItemController)toolbarItem).Activate();
                case Button button:
                    return () =>
                    {
                        if (button.IsEnabled)
                        {
                            ((IButtonController)button).SendClicked();
                        }
                        else
                        {
                            Output.Line("not enabled: " + item.Text);
                        }
                    };
                case Switch toggle:
                    return () => toggle.IsToggled = !toggle.IsToggled;
            }

            // A tap on other views goes to the nearest tap gesture, else to the list row it is in;
            // a disabled view on the way takes the touch and does nothing, as on Android.
            for (Element element = item.Element; element != null && element != item.Cell && !(element is Page); element = element.Parent)
            {
                var view = element as View;
                if (view != null && !view.IsEnabled)
                {
                    return null;
                }
                TapGestureRecognizer gesture = view?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault(g => g.NumberOfTapsRequired <= 1);
                if (gesture != null)
                {
                    return () => gesture.SendTapped(view);
                }
            }
            if (item.List != null)
            {
                var list = (IListViewController)item.List;
                return () => list.NotifyRowTapped(item.Index, item.Cell);
            }
            return null;
        }

        /// <summary>type NAME TEXT: the entry named by the longest name the line starts with.</summary>
        private void Type(string rest)
        {
            Screen screen = BuildScreen();
            var entries = screen.Items.Where(i => i.Kind == "entry").ToList();
            Func<string, bool> isNamed = name => !string.IsNullOrEmpty(name)
                && (rest.Equals(name, StringComparison.OrdinalIgnoreCase) || rest.StartsWith(name + " ", StringComparison.OrdinalIgnoreCase));
            var match = entries
                .SelectMany(i => new[] { i.Text, i.OtherText }.Where(isNamed).Select(n => new { Item = i, Name = n }))
                .OrderByDescending(n => n.Name.Length)
                .FirstOrDefault();
            ScreenItem item = match?.Item;
            string text;
            if (item != null)
            {
                text = rest.Substring(match.Name.Length).Trim();
            }
            else
            {
                int space = rest.IndexOf(' ');
                string name = space < 0 ? rest : rest.Substring(0, space);
                text = space < 0 ? string.Empty : rest.Substring(space + 1).Trim();
                item = screen.Matches(name, i => i.Kind == "entry").FirstOrDefault();
            }
            if (item == null)
            {
                Output.Line("no entry: " + rest);
                return;
            }

            // A person focuses the field, types, and ends with the keyboard's action key.
            var visual = item.Element as VisualElement;
            visual?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            // The new text replaces whatever the field held, in a single assignment, so
            // TextChanged fires once with the whole text. Typing on a device changes the text one
            // key at a time, adding to what is already there.
            switch (item.Element)
            {
                case SearchBar searchBar:
                    searchBar.Text = text;
                    if (searchBar.SearchCommandParameter == null && searchBar.SearchCommand != null)
                    {
                        if (searchBar.SearchCommand.CanExecute(text))
                        {
                            searchBar.SearchCommand.Execute(text);
                        }
                    }
                    else
                    {
                        ((ISearchBarController)searchBar).OnSearchButtonPressed();
                    }
                    break;
                case Entry entry:
                    entry.Text = text;
                    ((IEntryController)entry).SendCompleted();
                    break;
            }
            visual?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        private void SelectTab(string name)
        {
            List<Page> chain = VisibleChain();
            var tabs = chain.Count > 0 ? chain[0] as TabbedPage : null;
            if (tabs == null)
            {
                Output.Line("no tabs on screen");
                return;
            }
            Page tab = tabs.Children.FirstOrDefault(t => string.Equals(t.Title, name, StringComparison.OrdinalIgnoreCase));
            int? index = TabIndex(name);
            if (tab == null && index.HasValue && index.Value >= 0 && index.Value < tabs.Children.Count)
            {
                tab = tabs.Children[index.Value];
            }
            tab = tab ?? tabs.Children.FirstOrDefault(t => t.Title != null && t.Title.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
            if (tab == null)
            {
                Output.Line("no tab: " + name);
                return;
            }
            tabs.CurrentPage = tab;
        }

        private IEnumerable<Element> ShownElements()
        {
            PopupPage popup = TopPopup;
            List<Page> chain = VisibleChain();
            Page page = popup ?? (chain.Count > 0 ? chain[chain.Count - 1] : null);
            return Screen.Descendants(page).Where(e => IsShown(e));
        }

        private static bool IsShown(Element element)
        {
            for (; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                {
                    return false;
                }
            }
            return true;
        }

        private void FollowLink(string which)
        {
            WebView web = ShownElements().OfType<WebView>().FirstOrDefault();
            if (web == null)
            {
                Output.Line("no web page on screen");
                return;
            }
            string problem = WebViews.FollowLink(web, which);
            if (problem != null)
            {
                Output.Line(problem);
            }
        }

        private void Scan(string code)
        {
            ZXingScannerView scanner = ShownElements().OfType<ZXingScannerView>().FirstOrDefault();
            if (scanner == null)
            {
                Output.Line("no camera on screen");
            }
            else if (!scanner.Scan(code))
            {
                Output.Line("the camera is not scanning");
            }
        }

        /// <summary>Android's back key: a dialog, else the top popup, else the visible page's navigation.</summary>
        private void Back()
        {
            if (UserDialogs.Instance.HasOpenDialog)
            {
                if (!UserDialogs.Instance.Cancel())
                {
                    Output.Line("cannot cancel");
                }
                return;
            }
            if (TopPopup != null)
            {
                // Pops the top popup straight away without asking the popup first.
                // Rg.Plugins.Popup on Android differs: it calls the popup's SendBackButtonPressed
                // and pops only when that returns false.
                PopupNavigation.Instance.PopAsync();
                return;
            }
            List<Page> chain = VisibleChain();
            if (chain.Count == 0 || !chain[0].SendBackButtonPressed())
            {
                // When the page does not handle the key, this only prints a line. On Android the
                // unhandled back key goes on to the activity, which by default finishes it.
                Output.Line("back: nothing to go back to");
            }
        }

        /// <summary>The navigation bar's button (close icon or back arrow), through the renderer.</summary>
        private void Close()
        {
            List<Page> chain = VisibleChain();
            NavigationPage navigation = chain.OfType<NavigationPage>().LastOrDefault();
            if (navigation == null || !NavigationPage.GetHasNavigationBar(navigation.CurrentPage))
            {
                Output.Line("no navigation bar");
                return;
            }
            NavigationPageRenderer renderer = _renderers.Get(navigation);
            _renderers.Layout(renderer);
            if (_renderers.NavigationIconName(renderer) == null && navigation.Navigation.NavigationStack.Count < 2)
            {
                Output.Line("no close button");
                return;
            }
            _renderers.Click(renderer);
        }

        private static int Setting(string name, int fallback)
        {
            int value;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out value) && value > 0 ? value : fallback;
        }

        /// <summary>Counts HTTP requests under way, as the runtime's HTTP client reports them.</summary>
        private static void CountHttpRequests()
        {
            if (_requests != null)
            {
                return;
            }
            _requests = new MeterListener();
            _requests.InstrumentPublished = (instrument, listener) =>
            {
                if (instrument.Meter.Name == "System.Net.Http" && instrument.Name == "http.client.active_requests")
                {
                    listener.EnableMeasurementEvents(instrument);
                }
            };
            _requests.SetMeasurementEventCallback<long>((instrument, value, tags, state) => Interlocked.Add(ref _activeRequests, (int)value));
            _requests.Start();
        }
    }
}
