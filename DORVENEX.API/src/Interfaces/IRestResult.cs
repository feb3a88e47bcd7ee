/*
 * Pairs a response payload with the server status that came back with it.
 */
using DORVENEX.API.Models;

namespace DORVENEX.API.Interfaces {
    public interface IRestResult<T> {
        ServerStatus ServerStatus { get; }
        T Data { get; }
    }
}
