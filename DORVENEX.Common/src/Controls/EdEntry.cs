/*
 * Two Entry subclasses: one adds a public method that moves keyboard focus to it, the other adds
 * nothing.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Controls
{
    public class EdEntry : Entry
    {
        public EdEntry():base()
        {}

        public void FocusEntry()
        {
            Focus();
        }
    }

    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {}
    }
}
