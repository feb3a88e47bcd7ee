// Stand-in for Xamarin.Android: a view with an id and a context; Layout(l, t, r, b) runs OnLayout.
using Android.Content;

namespace Android.Views
{
    public class View
    {
        public View()
        {
        }

        public View(Context context)
        {
            Context = context;
        }

        public int Id { get; set; }

        /// <summary>The context (activity) the view lives in; the host sets it.</summary>
        public Context Context { get; set; }

        public void Layout(int l, int t, int r, int b)
        {
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewTraversal(id) as T;
        }

        protected internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }
    }
}
