/*
 * Forwards each TrackingData object unchanged to the LogEvent method of the injected
 * IRawTrackingService, adding no logic of its own.
 */
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models.Tracking;

namespace DORVENEX.Common.Services
{
    public class TrackingService : ITrackingService
    {
        private readonly IRawTrackingService _rawTrackingService;
        public TrackingService(IRawTrackingService rawTrackingService)
        {
			_rawTrackingService = rawTrackingService;
        }
        public void Track(TrackingData data)
        {
			_rawTrackingService.LogEvent(data);
        }
    }
}
