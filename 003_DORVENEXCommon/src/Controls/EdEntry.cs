using Xamarin.Forms;

namespace DORVENEX.Common.Controls
{
    public class EdEntry : Entry
    {
        public EdEntry():base()
        {}
    }

    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {}
    }
}
