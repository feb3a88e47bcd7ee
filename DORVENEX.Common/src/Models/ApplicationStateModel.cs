namespace DORVENEX.Common.Models
{
    /// <summary>
    /// State shared by the whole app: whether a user is logged in and how many products the basket
    /// holds.
    /// </summary>
    public class ApplicationStateModel : ObservableObject
    {
        public static ApplicationStateModel Instance { get; } = new ApplicationStateModel();

        private bool _isLoggedIn;
        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set { SetProperty(ref _isLoggedIn, value); }
        }

        private int _basketCount;
        public int BasketCount
        {
            get { return _basketCount; }
            set { SetProperty(ref _basketCount, value); }
        }
    }
}
