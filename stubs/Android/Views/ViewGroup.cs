// Stand-in for Xamarin.Android: a view holding child views; FindViewById searches it and them.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup()
        {
        }

        public ViewGroup(Context context) : base(context)
        {
        }

        /// <summary>
        /// Only keeps the child. Android also sets the child's parent and requests a new layout.
        /// </summary>
        public void AddView(View child)
        {
            _children.Add(child);
        }

        protected internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (View child in _children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
