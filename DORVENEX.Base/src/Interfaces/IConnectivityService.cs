/*
 * Reports network state: whether Wi-Fi is up, or whether any connection exists.
 */
namespace DORVENEX.Base.Interfaces
{
    public interface IConnectivityService
    {
        bool IsWiFiAvailable();
        bool IsAnyConnectionAvailable();
    }
}
