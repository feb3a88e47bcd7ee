/*
 * Event payloads for the tracking service, one class per event, each derived from the empty
 * TrackingData base so a sender can accept any of them.
 */
namespace DORVENEX.Common.Models.Tracking
{
    /// <summary>
    /// An event for the tracking service; its name is the class name and its fields are the
    /// properties a caller set.
    /// </summary>
    public abstract class TrackingData
    {
    }

    /// <summary>
    /// Properties left unset keep their default, 0 or null, so a caller sets only the ones the
    /// event concerns.
    /// </summary>
    public class CheckoutTarckingData : TrackingData
    {
        public int StartingChackoutPage { get; set; }

        public int CloseCheckoutWithoutPayment { get; set; }

        public int CloseCheckoutAfterSuccessPayment { get; set; }
    }

    public class WishlistTrackingData : TrackingData
    {
        public string PinButtonSource { get; set; }

        public string NameOfListAfterAddToBasketClicked { get; set; }
    }

    public class HomePageNavigationTrackingData : TrackingData
    {
        public string NavigatedPageUrl { get; set; }
    }

    public class EventCalculationTrackingData : TrackingData
    {
        public int HomePageOpened { get; set; }

        public string EventName { get; set; }

        public int NumberOfPersons { get; set; }
    }

    /// <summary>
    /// Shares EventName and NumberOfPersons with EventCalculationTrackingData but lacks
    /// HomePageOpened, and the two share no base but TrackingData.
    /// </summary>
    public class EventResultCalculationTrackingData : TrackingData
    {
        public string EventName { get; set; }

        public int NumberOfPersons { get; set; }
    }

    public class SearchTrackingData : TrackingData
    {
        public string Latest { get; set; }

        public string Favourites { get; set; }
    }
}
