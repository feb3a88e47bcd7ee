/*
 * Reports Wi-Fi presence and general connectivity by querying the Plugin.Connectivity singleton on
 * each call, keeping no state of its own.
 */
using System.Linq;
using DORVENEX.Base.Interfaces;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace DORVENEX.Common.Services
{
	public class ConnectivityService : IConnectivityService
	{
		public bool IsWiFiAvailable()
		{
			return CrossConnectivity.Current.ConnectionTypes.Contains(ConnectionType.WiFi);
		}

		public bool IsAnyConnectionAvailable()
		{
			return CrossConnectivity.Current.IsConnected;
		}
	}
}
