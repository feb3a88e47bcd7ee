/*
 * Contract for logging a single TrackingData event.
 */
using DORVENEX.Common.Models.Tracking;

namespace DORVENEX.Common.Interfaces.Services
{
    public interface IRawTrackingService
    {
        void LogEvent(TrackingData data);
    }
}
