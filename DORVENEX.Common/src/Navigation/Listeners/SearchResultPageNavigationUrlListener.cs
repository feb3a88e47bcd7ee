/*
 * Turns a search URL into the parameter for the modal search result page. The text at URL part 1
 * is passed to ISearchService, and the service's result is returned as the parameter.
 */
using System.Threading.Tasks;
using DORVENEX.Common.Interfaces.Services;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class SearchResultPageNavigationUrlListener : BaseNavigationUrlListener
    {
        private readonly ISearchService _searchService;

        public override NavigationTarget Target => NavigationTarget.SearchResult;

        public override bool DisplayModal => true;

        public SearchResultPageNavigationUrlListener(ISearchService searchService)
        {
            _searchService = searchService;
        }

        public override object CreateParameter(string url)
        {
            string searchText = GetUrlPart(url, 1);
            // Empty or missing search text gives a null parameter and skips the service call.
            if (string.IsNullOrEmpty(searchText))
            {
                return null;
            }

            return Task.Run(async () => await _searchService.CreateSearchNavigationParam(searchText)).Result;
        }
    }
}
