/*
 * Extends ViewCell with a bindable SelectedBackgroundColor that defaults to Color.Default; the
 * class only stores the value and does not read it.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Controls
{
    public class EdViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create(
			propertyName: nameof(SelectedBackgroundColor),
			returnType: typeof(Color),
			declaringType: typeof(EdViewCell),
			defaultValue: Color.Default,
            defaultBindingMode: BindingMode.OneWay);

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}
