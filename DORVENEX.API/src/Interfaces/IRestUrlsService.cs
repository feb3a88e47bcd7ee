/*
 * Contract for fetching the application's set of URLs in one call.
 */
using DORVENEX.API.Models;
using System.Threading.Tasks;

namespace DORVENEX.API.Interfaces {
    public interface IRestUrlsService {
        Task<DorvenexUrls> Get();
    }
}
