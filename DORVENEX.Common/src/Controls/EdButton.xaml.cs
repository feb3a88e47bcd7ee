/*
 * Picks the button's look from named shared styles. Setting ButtonType runs
 * HandleButtonTypeChanged, which swaps in the matching preset or clears it for Custom. Disabling
 * saves the current style in _lastActiveStyle and applies a new style with the inactive setters,
 * layered on it, so the shared inactive style stays as it is.
 * Enabling puts the saved style back.
 */
using DORVENEX.Common.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Controls
{
    public enum EdButtonType
    {
        Active,
        Inactive,
        Normal,
        Custom,
        ActiveHorizontalFill,
        Image
    }

    public partial class EdButton : Button
    {
        public static readonly BindableProperty ButtonTypeProperty = BindableProperty.Create("ButtonType", typeof(EdButtonType), typeof(EdButton),
            EdButtonType.Active, BindingMode.TwoWay, null, HandleButtonTypeChanged);


        public static readonly BindableProperty CanBeDisabledProperty = BindableProperty.Create("CanBeDisabled", typeof(bool), typeof(EdButton),
            false, BindingMode.TwoWay, null, null);

        public static readonly BindableProperty InactiveTextColorProperty = BindableProperty.Create("InactiveTextColor", typeof(Color), typeof(EdButton),
            Color.White, BindingMode.TwoWay, null, null);

        /// <summary>
        /// Holds the style in use when the button was last disabled, so it can be restored on
        /// enable.
        /// </summary>
        private Style _lastActiveStyle;

        public EdButton()
        {
            this.InitializeComponent();

            // Active is ButtonType's default value, which never raises HandleButtonTypeChanged, so
            // the matching style is applied here instead.
            this.Style = ResourceHelper.GetStyle("activeButtonStyle");
        }

        public EdButtonType ButtonType
        {
            get { return (EdButtonType)this.GetValue(ButtonTypeProperty); }
            set { this.SetValue(ButtonTypeProperty, value); }
        }

        public Color InactiveTextColor
        {
            get { return (Color)this.GetValue(InactiveTextColorProperty); }
            set { this.SetValue(InactiveTextColorProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only IsEnabled changes adjust the style; every other property just goes through the
            // base handler.
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                if (this.IsEnabled)
                {
                    // If the button is enabled without an earlier disable, this field is still
                    // null and the style is cleared.
                    this.Style = this._lastActiveStyle;
                }
                else
                {
                    this._lastActiveStyle = this.Style;
                    var newStyle = new Style(typeof(Button)) { BasedOn = this._lastActiveStyle };
                    // Basing the inactive setters on the saved style keeps the saved style's setters
                    // wherever the inactive style doesn't override them.
                    foreach (var setter in ResourceHelper.GetStyle("inactiveButtonStyle").Setters)
                        newStyle.Setters.Add(setter);
                    this.Style = newStyle;
                }
            }
        }

        private static void HandleButtonTypeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value leaves the current style as it is.
            if (newValue == null)
            {
                return;
            }

            var edButton = bindable as Button;
            var value = (EdButtonType)newValue;

            switch (value)
            {
                case EdButtonType.Active:
                    edButton.Style = ResourceHelper.GetStyle("activeButtonStyle");
                    break;

                case EdButtonType.Inactive:
                    edButton.Style = ResourceHelper.GetStyle("inactiveButtonStyle");
                    break;

                case EdButtonType.Normal:
                    edButton.Style = ResourceHelper.GetStyle("normalButtonStyle");
                    break;

                // Custom applies no preset, so only values set directly on the button take effect.
                case EdButtonType.Custom:
                    edButton.Style = null;
                    break;

                case EdButtonType.ActiveHorizontalFill:
                    edButton.Style = ResourceHelper.GetStyle("activeHorizontalFillButtonStyle");
                    break;

                case EdButtonType.Image:
                    edButton.Style = ResourceHelper.GetStyle("imageButtonStyle");
                    break;
            }
        }
    }
}
