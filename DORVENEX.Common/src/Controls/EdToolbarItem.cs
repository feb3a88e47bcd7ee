/*
 * Gives a toolbar item a bindable Caption and IsVisible and derives the shown Text from both, so
 * binding can hide the item by blanking its text instead of removing it from the toolbar. Each
 * static change callback forwards to an instance handler. Both handlers rebuild Text from the
 * current values, so the two properties may be set in either order.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Controls
{
    public class EdToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(
            propertyName: nameof(IsVisible),
            returnType: typeof(bool),
            declaringType: typeof(EdToolbarItem),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnIsVisibleChanged);

        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(
            propertyName: nameof(Caption),
            returnType: typeof(string),
            declaringType: typeof(EdToolbarItem),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnCaptionChanged);

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        private static void OnIsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as EdToolbarItem)?.OnIsVisibleChanged((bool)oldValue, (bool)newValue);
        }

        private static void OnCaptionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as EdToolbarItem)?.OnCaptionChanged(oldValue as string, newValue as string);
        }

        private void OnIsVisibleChanged(bool oldValue, bool newValue)
        {
            SetText();
        }

        private void OnCaptionChanged(string oldValue, string newValue)
        {
            SetText();
        }

        private void SetText()
        {
            // Runs only after one of the two properties changes, so Text is untouched until then.
            // With Caption "Scan" and IsVisible false, Text becomes empty, and setting IsVisible
            // back to true restores "Scan".
            Text = IsVisible ? Caption : string.Empty;
        }
    }
}
