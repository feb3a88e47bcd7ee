/*
 * Contract for fetching customer data by access token, paired with server status.
 */
using DORVENEX.API.Models;
using System.Threading.Tasks;

namespace DORVENEX.API.Interfaces {
    public interface IRestCustomerData {

        Task<IRestResult<CustomerData>> GetCustomerData(string accessToken);
    }
}
