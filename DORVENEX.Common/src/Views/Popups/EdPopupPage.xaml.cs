/*
 * Popup page that shows a view in its container and lets that view decide whether the popup may be
 * closed. ClosePopup pops it through the popup navigation extension, and CloseCallback runs
 * whenever it disappears.
 */
using System;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using DORVENEX.Common.Utils;
using DORVENEX.Common.Interfaces;

namespace DORVENEX.Common.Views.Popups
{
    public partial class EdPopupPage
    {
        public static readonly BindableProperty MainContentProperty =
            BindableProperty.Create(nameof(MainContent), typeof(View), typeof(EdPopupPage), propertyChanged: OnMainContentChanged);
        public View MainContent
        {
            get { return (View)GetValue(MainContentProperty); }
            set { SetValue(MainContentProperty, value); }
        }

        /// <summary>
        /// Plain property, so OnMainContentChanged announces changes to it by hand.
        /// </summary>
        public bool AllowClosePopup { get; set; }

        public Action CloseCallback { get; set; }

        public ICommand ClosePopup { get; private set; }

        public EdPopupPage()
        {
            InitializeComponent();

            ClosePopup = CommandFactory.Instance.Create(() => Navigation.PopPopupAsync());
        }

        protected override void OnDisappearing()
        {
            // Runs before the base handler on every disappearance, however the popup was closed.
            CloseCallback?.Invoke();
            base.OnDisappearing();
        }

        private static void OnMainContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = bindable as EdPopupPage;
            current.OnMainContentChanged(oldValue as View, newValue as View);
        }

        private void OnMainContentChanged(View oldValue, View newValue)
        {
            if (mainContainer != null)
            {
                if (oldValue != null)
                {
                    mainContainer.Content = null;
                }

                if (newValue != null)
                {
                    mainContainer.Content = newValue;
                    // Content that does not implement IPopupCloseable allows closing by default.
                    AllowClosePopup = (newValue as IPopupCloseable)?.AllowClosePopup ?? true;
                    OnPropertyChanged(nameof(AllowClosePopup));
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so a popup whose content forbids
            // closing stays open.
            if (!AllowClosePopup)
                return true;

            return base.OnBackButtonPressed();
        }

    }
}
