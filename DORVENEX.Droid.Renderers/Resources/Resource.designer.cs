// The ids of the renderer's Android resources (Resources/drawable, Resources/layout), as the
// Android build numbers them.
namespace DORVENEX.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int ico_close_grey = 0x7f020000;
        }

        public partial class Id
        {
            public const int toolbar = 0x7f050000;
        }

        public partial class Layout
        {
            public const int Toolbar = 0x7f030000;
        }
    }
}
