/*
 * Holds the text of a push-notification popup as one bindable Message property, which is stored
 * through SetProperty so that bound views are told of each change.
 */
using DORVENEX.Common.Models;
using DORVENEX.Common.Utils;

namespace DORVENEX.Common.ViewModels.Popups
{
    public class PushNotificationViewModel:ObservableObject
    {
        #region private fields
        private string _message;
        #endregion

        #region Public fields 

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                SetProperty(ref _message, value);
            }
        }
        #endregion
    }
}
