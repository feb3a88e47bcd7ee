/*
 * Resolves in-app URLs to navigation listeners. Each table entry pairs a regex template with a
 * listener type, and {BASE_APP_URL} is expanded to BaseAppUrl. The first template that matches has
 * its listener created through ContainerRegistration and given the expanded pattern.
 * IsApplicationUrl is the separate prefix test for whether a URL belongs to the app at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DORVENEX.Common.Navigation.Listeners;

namespace DORVENEX.Common.Navigation
{
    public static class UrlNavigationHelper
    {
        public const string BaseAppUrl = "https://dorvenex-app/";
        public static BaseNavigationUrlListener ResolveListener(string url)
        {
            // Patterns are anchored with ^ and $ and allow one trailing slash. So calculator/3
            // matches only the detail entry, and calculator/3/7 matches only the result entry.
            var entry = Listeners.FirstOrDefault(keyValuePair => Regex.IsMatch(url, FormatPattern(keyValuePair.Key)));
            // With no match, FirstOrDefault yields a default pair whose Value is null, so the
            // method returns null.
            if (entry.Value != null)
            {
                // Resolved from the container so that constructor dependencies such as
                // ICalculatorService or ISearchService are supplied.
                if (ContainerRegistration.Resolve(entry.Value) is BaseNavigationUrlListener listener)
                {
                    listener.UrlPattern = FormatPattern(entry.Key);
                    return listener;
                }
            }

            return null;
        }

        public static bool IsApplicationUrl(string url)
        {
            // This prefix test ignores case, but the regex match in ResolveListener is
            // case-sensitive. A URL ending in Basket therefore passes here yet matches no
            // listener, because the basket template is lowercase.
            return url.StartsWith(BaseAppUrl, StringComparison.OrdinalIgnoreCase);
        }

        private static string FormatPattern(string pattern)
        {
            return pattern.Replace("{BASE_APP_URL}", BaseAppUrl);
        }

        private static readonly Dictionary<string, Type> Listeners = new Dictionary<string, Type>
        {
            {"^({BASE_APP_URL}category/)([0-9]+)/?$", typeof(CategoryPageNavigationUrlListener)},

            {"^({BASE_APP_URL}category)/?$", typeof(CategoriesPageNavigationUrlListener)},
            {"^({BASE_APP_URL}calculator)/?$", typeof(CalculatorHomePageNavigationUrlListener)},
            {"^({BASE_APP_URL}calculator/)([0-9]+)/?$", typeof(CalculatorDetailPageNavigationUrlListener)},
            {"^({BASE_APP_URL}calculator/)([0-9]+)/([0-9]+)/?$", typeof(CalculatorResultPageNavigationUrlListener)},
            {"^({BASE_APP_URL}productlist/)([0-9]+)/?$", typeof(ProductsPageNavigationUrlListener)},
            {"^({BASE_APP_URL}product/)(.+)/?$", typeof(ProductDetailPageNavigationUrlListener)},
            {"^({BASE_APP_URL}wishlist)/?$", typeof(WishlistPageNavigationUrlListener)},
            {"^({BASE_APP_URL}basket)/?$", typeof(BasketPageNavigationUrlListener)},
            {"^({BASE_APP_URL}account)/?$", typeof(AccountPageNavigationUrlListener)},
            {"^({BASE_APP_URL}scanner)/?$", typeof(BarcodeScannerPageNavigationUrlListener)},
            {"^({BASE_APP_URL}search/)(.+)/?$", typeof(SearchResultPageNavigationUrlListener)},

            {"^({BASE_APP_URL}Contact)/?$", typeof(MyAccountContactPageNavigationUrlListener)},
            {"^({BASE_APP_URL}ProfileManagement)/?$", typeof(MyAccountProfileManagementPageNavigationUrlListener)},
            {"^({BASE_APP_URL}Imprint)/?$", typeof(MyAccountImprintPageNavigationUrlListener)},
            {"^({BASE_APP_URL}TermsAndConditions)/?$", typeof(MyAccountAgbNavigationUrlListener)},
            {"^({BASE_APP_URL}PrivacyPolicy)/?$", typeof(MyAccountPrivacyPolicyNavigationUrlListener)},

            {"^({BASE_APP_URL}CalculatorInfo)/?$", typeof(CalculatorInfoPageNavigationUrlListener)},
            {"^({BASE_APP_URL}Register)/?$", typeof(RegisterPageNavigationUrlListener)},
            {"^({BASE_APP_URL}RemindPassword)/?$", typeof(PasswordRemindPageNavigationUrlListener)}
        };
    }
}
