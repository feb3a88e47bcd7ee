/*
 * Handles keyword search. Each search first records the keyword in a local SearchPhase repository.
 * It then asks the REST search service for the result URL and opens the SearchResult page modally
 * with the keyword and URL. Recent searches come back from the repository newest first, and hot
 * searches come straight from the REST service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.DAL.Entities;
using DORVENEX.DAL.Interfaces;

namespace DORVENEX.Common.Services
{
    public class SearchService : ISearchService
    {
        private readonly INavigationService _navigationService;
        private readonly IRestSearchService _restSearchProvider;
        private readonly IRepository<SearchPhase> _searchPhaseRepository;

        public SearchService(INavigationService navigationService, IRestSearchService restSearchProvider, IRepository<SearchPhase> searchPhaseRepository)
        {
            _navigationService = navigationService;
            _restSearchProvider = restSearchProvider;
            _searchPhaseRepository = searchPhaseRepository;
        }

        public async Task<SearchNavigationParam> CreateSearchNavigationParam(string keyword)
        {
            // Recorded before the URL is requested, so the keyword is stored even if the REST call
            // fails.
            UpdateLatestSearch(keyword);

            string url = await _restSearchProvider.FormatSearchUrl(keyword);

            return new SearchNavigationParam
            {
                Keyword = keyword,
                Url = url
            };
        }

        public async Task Search(string keyword)
        {
            SearchNavigationParam parameter = await CreateSearchNavigationParam(keyword);

            await _navigationService.NavigateToModal(NavigationTarget.SearchResult, parameter);
        }

        public async Task<List<string>> GetLatestSearches()
        {
            // Runs the repository query on a task-pool thread, sorted by SearchOn descending so
            // the latest comes first. A null result becomes an empty list.
            return await Task.Factory.StartNew(() => _searchPhaseRepository.GetAllDesc(sp => sp.SearchOn)?.Select(sp => sp.Phase).ToList() ?? new List<string>());
        }

        public async Task<List<string>> GetHotSearches()
        {
            return await _restSearchProvider.GetHotSearches();
        }


        private void UpdateLatestSearch(string phase)
        {
            // A repeated keyword updates its existing record instead of adding a duplicate. The
            // match compares Phase by equality.
            SearchPhase searchPhase = GetSearchPhase(phase);

            if (searchPhase == null)
            {
                searchPhase = CreateSearchPhase(phase);
            }
            else
            {
                // A new phrase starts at HitCount 0, a second search makes it 1 and a third makes
                // it 2, each time with SearchOn refreshed to now.
                searchPhase.HitCount += 1;
                searchPhase.SearchOn = DateTime.Now;
            }

            // Save serves both for inserting a new phrase and for updating an existing one.
            _searchPhaseRepository.Save(searchPhase);
        }

        private SearchPhase GetSearchPhase(string phase)
        {
            return _searchPhaseRepository.GetAll(sp => sp.Phase == phase).FirstOrDefault();
        }

        private SearchPhase CreateSearchPhase(string phase)
        {
            return new SearchPhase
            {
                HitCount = 0,
                Phase = phase,
                SearchOn = DateTime.Now
            };
        }
    }
}
