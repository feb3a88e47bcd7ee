/*
 * Backs a search screen whose single Items list shows either the latest searches or the hot
 * searches, and starts searches through the search service. Appearing, or the search bar gaining
 * focus, reloads the latest searches and loads the hot searches once; losing focus runs the
 * disappearing logic. SelectPrompt flips between the two lists. Searches picked from the list are
 * tracked with the list they came from, then take the same path as typed keywords.
 */
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models.Tracking;
using DORVENEX.Common.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DORVENEX.Common.ViewModels
{
    public class SearchViewModel : BaseViewModel<object>
    {
        private readonly ISearchService _searchService = null;
        private readonly ITrackingService _trackingService = null;

        private List<string> _latestSearches = null;
        private List<string> _hotSearches = null;
        /// <summary>
        /// Starts on the latest searches; Items reads this flag to choose which list to return.
        /// </summary>
        private bool _isLatestSearchSelected = true;		

        public SearchViewModel(ISearchService searchService, INavigationService navigationService, ITrackingService trackingService)
            : base(navigationService)
        {
            _searchService = searchService;
	        _trackingService = trackingService;
	
            SearchCommand = CommandFactory.Instance.Create<string>(keyword => SearchAction(keyword));
            ListSearchCommand = CommandFactory.Instance.Create<string>(ListSearchAction);
            SelectPromptCommand = CommandFactory.Instance.Create(() => { SelectPrompt(); });
            SearchBarActiveChangedCommand = CommandFactory.Instance.Create<bool>((isFocused) =>
            {
                if(isFocused)
                {
                    OnAppearing();
                }
                else
                {
                    OnDisappearing();
                }
            });
        }

        public ICommand SelectPromptCommand { get; private set; } = null;
        public ICommand SearchCommand { get; private set; } = null;
        public ICommand ListSearchCommand { get; } = null;
        public ICommand SearchBarActiveChangedCommand { get; private set; } = null;

        public bool IsLatestSearchSelected
        {
            get { return _isLatestSearchSelected; }
            set
            {
                SetProperty(ref _isLatestSearchSelected, value);
                // Items is computed from the flag, so its change is announced by hand for the
                // bound list to switch.
                OnPropertyChanged("Items");
            }
        }
        
        public List<string> Items
        {
            get { return _isLatestSearchSelected ? _latestSearches : _hotSearches; }
        }

        protected override async void DoOnAppearing()
        {
            base.DoOnAppearing();

            await BusyAction(async () =>
            {
                await UpdateLatestSearches();

                // Hot searches are fetched only while the cached list is null, whereas latest
                // searches are refetched on every appearance.
                if (_hotSearches == null)
                {
                    _hotSearches = await _searchService.GetHotSearches();
                    OnPropertyChanged("Items");
                }
            });
        }
	private async Task ListSearchAction(string keyword)
        {
            _trackingService.Track(GetSearchTrackingData(keyword));
            await SearchAction(keyword);
        }

        private SearchTrackingData GetSearchTrackingData(string keyword)
        {
            // The keyword goes into Latest while the latest list is showing, and into Favourites
            // while the hot list is showing.
            return IsLatestSearchSelected ? new SearchTrackingData() { Latest = keyword } : new SearchTrackingData() { Favourites = keyword };
        }

        private async Task SearchAction(string keyword)
        {
            // The latest list is refreshed before the search is sent, and the refresh raises the
            // Items change.
            await UpdateLatestSearches();
            await _searchService.Search(keyword);
        }

        private async Task UpdateLatestSearches()
        {
            _latestSearches = await _searchService.GetLatestSearches();
            OnPropertyChanged("Items");
        }

        private void SelectPrompt()
        {
            IsLatestSearchSelected = !IsLatestSearchSelected;
        }
    }
}
