/*
 * Contract for tracking one TrackingData event.
 */
using DORVENEX.Common.Models.Tracking;

namespace DORVENEX.Common.Interfaces.Services
{
	public interface ITrackingService
    {
        void Track(TrackingData data);
    }
}
