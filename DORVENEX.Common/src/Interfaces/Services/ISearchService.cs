/*
 * Contract for running a keyword search, listing latest and hot searches, and building the
 * navigation parameter for a keyword.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Interfaces.Services
{
    public interface ISearchService
    {
        Task Search(string keyword);

        Task<List<string>> GetLatestSearches();

        Task<List<string>> GetHotSearches();

        Task<SearchNavigationParam> CreateSearchNavigationParam(string keyword);
    }
}
