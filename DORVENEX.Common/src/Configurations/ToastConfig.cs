/*
 * Message and colours that describe one toast.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Configurations
{
    public class ToastConfig
    {
        public string Message { get; set; }

        public Color BackgroundColor { get; set; }

        public Color TextColor { get; set; }
    }
}
