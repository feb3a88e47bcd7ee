/*
 * Contract for status objects that report success as a flag, along with an error code and message.
 */
using DORVENEX.API.Models;
using System.Net.Http;
using System.Diagnostics.Contracts;
using Newtonsoft.Json;

namespace DORVENEX.API.Interfaces {
    public interface IBaseStatus {
        string ErrorCode { get; set; }
        string ErrorMessage { get; set; }
        bool IsSuccess { get; set; }
    }
}
