// Stands in for the Android phone's screen: what a person sees of the visible page, one line per
// element (labels, [buttons], entries, switches, images, list rows, the web view's page), and which
// element a tap or typed text reaches, as Android's views would.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace DORVENEX.Host
{
    /// <summary>An element on screen: what a person reads on it and what it is.</summary>
    public class ScreenItem
    {
        public Element Element;
        public string Text;
        public string OtherText;
        public string Kind;
        public ListView List;
        public Cell Cell;
        public int Index;
    }

    public class Screen
    {
        public readonly List<string> Lines = new List<string>();
        public readonly List<ScreenItem> Items = new List<ScreenItem>();

        private ScreenItem _row;
        private bool _rowStarted;
        private string _lastLabel;

        /// <summary>Renders a page's elements (a page's toolbar items first).</summary>
        public void AddPage(Page page)
        {
            var toolbar = new List<string>();
            foreach (ToolbarItem item in page.ToolbarItems)
            {
                string text = item.Text;
                if (!string.IsNullOrEmpty(text))
                {
                    toolbar.Add("[" + text + "]" + (item.IsEnabled ? string.Empty : " (off)"));
                    Items.Add(new ScreenItem { Element = item, Text = text, Kind = "toolbar" });
                }
            }
            if (toolbar.Count > 0)
            {
                Lines.Add("toolbar: " + string.Join(" ", toolbar));
            }
            var content = page as ContentPage;
            if (content?.Content != null)
            {
                Walk(content.Content);
            }
        }

        public void Add(string line)
        {
            Lines.Add(line);
        }

        private void Line(string text, Element element, string kind, string name, string otherName = null)
        {
            string prefix = string.Empty;
            if (_row != null)
            {
                prefix = _rowStarted ? "  " : "- ";
                _rowStarted = true;
            }
            Lines.Add(prefix + text);
            Items.Add(new ScreenItem
            {
                Element = element,
                Text = name,
                OtherText = otherName,
                Kind = kind,
                List = _row?.List,
                Cell = _row?.Cell,
                Index = _row?.Index ?? 0
            });
        }

        public void Walk(Element element)
        {
            var visual = element as VisualElement;
            if (element == null || (visual != null && !visual.IsVisible))
            {
                return;
            }

            string name;
            switch (element)
            {
                case Label label:
                    string text = label.Text?.Trim();
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        _lastLabel = text;
                        Line(text, label, "label", text);
                    }
                    return;
                case Button button:
                    name = !string.IsNullOrEmpty(button.Text) ? button.Text : "button";
                    bool off = !button.IsEnabled || (button.Command != null && !button.Command.CanExecute(button.CommandParameter));
                    Line("[" + name + "]" + (off ? " (off)" : string.Empty), button, "button", name);
                    return;
                case SearchBar searchBar:
                    name = NameOf(searchBar, searchBar.Placeholder, "search");
                    Line("entry " + name + ": " + searchBar.Text, searchBar, "entry", name, searchBar.Placeholder);
                    return;
                case Entry entry:
                    name = NameOf(entry, entry.Placeholder, "entry");
                    string shown = entry.IsPassword ? new string('*', (entry.Text ?? string.Empty).Length) : entry.Text;
                    Line("entry " + name + ": " + shown, entry, "entry", name, entry.Placeholder);
                    return;
                case Switch toggle:
                    name = NameOf(toggle, _lastLabel, "switch");
                    Line("switch " + name + ": " + (toggle.IsToggled ? "on" : "off"), toggle, "switch", name);
                    return;
                case Image image:
                    name = ImageName(image.Source);
                    if (name != null)
                    {
                        Line("image: " + name, image, "image", name);
                    }
                    return;
                case ZXingScannerView scanner:
                    Line("camera: " + (scanner.IsScanning ? "scanning" : "off"), scanner, "camera", null);
                    return;
                case WebView web:
                    AddWebView(web);
                    return;
                case ListView list:
                    AddList(list);
                    return;
                // Children are listed whether or not they fit on the screen. A real screen shows
                // only what lies inside the visible or scrolled area.
                case Layout layout:
                    IEnumerable<Element> children = ((ILayoutController)layout).Children;
                    // A grid's children are read row by row, then column by column, not in their
                    // layout's pixel positions.
                    if (layout is Grid)
                    {
                        children = children.OrderBy(c => Grid.GetRow(c)).ThenBy(c => Grid.GetColumn(c)).ToList();
                    }
                    foreach (Element child in children.ToList())
                    {
                        Walk(child);
                    }
                    return;
            }
        }

        private void AddWebView(WebView web)
        {
            WebPage page = WebViews.PageOf(web);
            var source = web.Source as UrlWebViewSource;
            string url = page?.Url ?? source?.Url ?? string.Empty;
            Line("web: " + url + (page == null ? " (loading)" : page.Error != null ? " (failed: " + page.Error + ")" : string.Empty), web, "web", null);
            if (page == null || page.Error != null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(page.Title))
            {
                Lines.Add("  title: " + page.Title);
            }
            foreach (string text in page.Lines)
            {
                Lines.Add("  " + text);
            }
            for (int i = 0; i < page.Links.Count; i++)
            {
                Lines.Add("  [" + (i + 1) + "] " + page.Links[i].Key + " -> " + page.Links[i].Value);
            }
        }

        /// <summary>
        /// Every templated row is listed, including rows scrolled out of view, while Android's list
        /// view shows only the rows in view. Each cell is cast to ViewCell, so a TextCell or
        /// ImageCell row throws InvalidCastException here, though Xamarin.Forms on Android draws
        /// such rows.
        /// </summary>
        private void AddList(ListView list)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < items.Count; i++)
            {
                AddCell((ViewCell)items[i], list, i);
            }
        }

        private void AddCell(ViewCell cell, ListView list, int index)
        {
            ScreenItem outer = _row;
            bool outerStarted = _rowStarted;
            _row = new ScreenItem { List = list, Cell = cell, Index = index };
            _rowStarted = false;
            Walk(cell.View);
            _row = outer;
            _rowStarted = outerStarted;
        }

        /// <summary>The elements whose text (or other name) equals the given one, then those containing it (ignoring case).</summary>
        public List<ScreenItem> Matches(string text, Func<ScreenItem, bool> filter)
        {
            var candidates = Items.Where(i => i.Text != null && filter(i)).ToList();
            Func<string, bool> equal = t => string.Equals(t, text, StringComparison.OrdinalIgnoreCase);
            Func<string, bool> contains = t => t != null && t.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            return candidates.Where(i => equal(i.Text) || equal(i.OtherText))
                .Concat(candidates.Where(i => !equal(i.Text) && !equal(i.OtherText) && (contains(i.Text) || contains(i.OtherText))))
                .ToList();
        }

        public static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return string.IsNullOrEmpty(file.File) ? null : file.File;
                case null:
                    return null;
                default:
                    // A source of its own kind may name its image (a cache key, say).
                    object name = source.GetType().GetProperty("Key")?.GetValue(source) ?? source.GetType().GetProperty("Name")?.GetValue(source);
                    return name?.ToString() ?? source.GetType().Name;
            }
        }

        private static string NameOf(Element element, string fallback, string kind)
        {
            if (!string.IsNullOrEmpty(element.AutomationId))
            {
                return element.AutomationId;
            }
            return !string.IsNullOrEmpty(fallback) ? fallback : kind;
        }

        /// <summary>Every element under a root, shown or not (web views and scanners live on while hidden).</summary>
        public static IEnumerable<Element> Descendants(Element root)
        {
            if (root == null)
            {
                yield break;
            }
            yield return root;
            IEnumerable<Element> children = Enumerable.Empty<Element>();
            if (root is ContentPage page)
            {
                children = new[] { page.Content };
            }
            else if (root is Layout layout)
            {
                children = ((ILayoutController)layout).Children;
            }
            foreach (Element child in children.ToList())
            {
                foreach (Element element in Descendants(child))
                {
                    yield return element;
                }
            }
        }
    }
}
