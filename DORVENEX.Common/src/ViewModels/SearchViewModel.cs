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
        private bool _isLatesSearchSelected = true;		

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

        public bool IsLatesSearchSelected
        {
            get { return _isLatesSearchSelected; }
            set
            {
                SetProperty(ref _isLatesSearchSelected, value);
                OnPropertyChanged("Items");
            }
        }
        
        public List<string> Items
        {
            get { return _isLatesSearchSelected ? _latestSearches : _hotSearches; }
        }

        protected override async void DoOnAppearing()
        {
            base.DoOnAppearing();

            await BusyAction(async () =>
            {
                await UpdateLatesSearch();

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
            return IsLatesSearchSelected ? new SearchTrackingData() { Latest = keyword } : new SearchTrackingData() { Favourites = keyword };
        }

        private async Task SearchAction(string keyword)
        {
            await UpdateLatesSearch();
            await _searchService.Search(keyword);
        }

        private async Task UpdateLatesSearch()
        {
            _latestSearches = await _searchService.GetLatestSearches();
            OnPropertyChanged("Items");
        }

        private void SelectPrompt()
        {
            IsLatesSearchSelected = !IsLatesSearchSelected;
        }
    }
}
