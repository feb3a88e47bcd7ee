using System.Collections.Generic;
using Xamarin.Forms;

namespace DORVENEX.Common.Controls
{
    /// <summary>
    /// Base of the app's own layouts: a spacing between children and a cache of their measured
    /// sizes, cleared when a child's measure changes.
    /// </summary>
    public abstract class EdBaseLayout : Layout<View>
    {
        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(nameof(Spacing), typeof(double), typeof(EdBaseLayout), 5.0, propertyChanged: (bindable, oldValue, newValue) => ((EdBaseLayout)bindable).InvalidateLayout());

        protected readonly Dictionary<View, SizeRequest> _layoutCache = new Dictionary<View, SizeRequest>();

        public double Spacing
        {
            get { return (double)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        protected override void InvalidateLayout()
        {
            _layoutCache.Clear();
            base.InvalidateLayout();
        }

        protected override void OnChildMeasureInvalidated()
        {
            _layoutCache.Clear();
            base.OnChildMeasureInvalidated();
        }
    }
}
