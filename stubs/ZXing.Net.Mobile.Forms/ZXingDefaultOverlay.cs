// Stand-in for the ZXing.Net.Mobile.Forms package: the overlay drawn above the scanner, a grid with
// the bottom text (shown when not empty) and a flash button (shown when ShowFlashButton) whose click
// raises FlashButtonClicked.
using System;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingDefaultOverlay : Grid
    {
        public static readonly BindableProperty ShowFlashButtonProperty =
            BindableProperty.Create(nameof(ShowFlashButton), typeof(bool), typeof(ZXingDefaultOverlay), false,
                propertyChanged: (bindable, oldValue, newValue) => ((ZXingDefaultOverlay)bindable)._flashButton.IsVisible = (bool)newValue);

        public static readonly BindableProperty BottomTextProperty =
            BindableProperty.Create(nameof(BottomText), typeof(string), typeof(ZXingDefaultOverlay), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) => ShowText(((ZXingDefaultOverlay)bindable)._bottomText, (string)newValue));

        private readonly Button _flashButton;
        private readonly Label _bottomText;

        /// <summary>
        /// Unlike the package's overlay, which also offers TopText, shades the top and bottom rows
        /// and draws a red line across the middle, this stub builds only the flash button, placed
        /// in the middle row, and the bottom text.
        /// </summary>
        public ZXingDefaultOverlay()
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            _flashButton = new Button { Text = "Flash", HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, IsVisible = false };
            _flashButton.Clicked += (sender, e) => FlashButtonClicked?.Invoke(_flashButton, e);
            Children.Add(_flashButton, 0, 1);

            _bottomText = new Label { HorizontalTextAlignment = TextAlignment.Center, IsVisible = false };
            Children.Add(_bottomText, 0, 2);
        }

        public event EventHandler FlashButtonClicked;

        public bool ShowFlashButton
        {
            get { return (bool)GetValue(ShowFlashButtonProperty); }
            set { SetValue(ShowFlashButtonProperty, value); }
        }

        public string BottomText
        {
            get { return (string)GetValue(BottomTextProperty); }
            set { SetValue(BottomTextProperty, value); }
        }

        private static void ShowText(Label label, string text)
        {
            label.Text = text;
            label.IsVisible = !string.IsNullOrEmpty(text);
        }
    }
}
