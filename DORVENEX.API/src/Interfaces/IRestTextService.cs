/*
 * Contract for fetching text entries, where each string key maps to a list of strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DORVENEX.API.Interfaces
{
    public interface IRestTextService {
        Task<Dictionary<string, List<string>>> GetTextInfo();
    }
}
