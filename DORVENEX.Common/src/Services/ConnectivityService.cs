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
			var connectionType = ConnectionType.WiFi;
			return CrossConnectivity.Current.ConnectionTypes.Contains(connectionType);
		}

		public bool IsAnyConnectionAvailable()
		{
			return CrossConnectivity.Current.IsConnected;
		}
	}
}
