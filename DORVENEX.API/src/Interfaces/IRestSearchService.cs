/*
 * Contract for listing hot search terms and building a search URL from a search phrase.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DORVENEX.API.Interfaces {
    public interface IRestSearchService {
        Task<List<string>> GetHotSearches();
        Task<string> FormatSearchUrl(string phase);
    }
}
