/*
 * Subclasses the Xamarin.Forms Image without adding any behavior.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Controls
{
    public class EdImage : Image
    {
        public EdImage()
        {
        }
    }
}
