/*
 * Hosts a camera barcode scanner that reads only EAN-13 codes and passes each decoded text to a
 * command from the view model. The page binds its own properties to same-named view model
 * properties, and the scanner view shares that binding context, so the view model also controls
 * analysing through its IsScanning property. A scan result stops analysing and runs
 * OnScannedCommand. Appearing clears IsScannerClosed and restarts analysing after ScanningDelay
 * milliseconds; disappearing sets the flag and stops analysing, so late results and delayed
 * restarts do nothing.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using FFImageLoading.Forms;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using System.Collections.Generic;

namespace DORVENEX.Common.Views
{
    public class BarcodeScannerPage : BaseContentPage
    {
        /// <summary>
        /// Camera view; it sits under the overlay in the grid and also supplies the torch state.
        /// </summary>
        private readonly ZXingScannerView _zxing;

        private readonly ZXingDefaultOverlay _overlay;

        public static readonly BindableProperty OnScannedCommandProperty =
            BindableProperty.Create(nameof(OnScannedCommand), typeof(ICommand), typeof(BarcodeScannerPage), null, BindingMode.OneWay);
        public ICommand OnScannedCommand
        {
            get { return (ICommand)GetValue(OnScannedCommandProperty); }
            set { SetValue(OnScannedCommandProperty, value); }
        }

        public static readonly BindableProperty IsScannerClosedProperty =
            BindableProperty.Create(nameof(IsScannerClosed), typeof(bool), typeof(BarcodeScannerPage), false, BindingMode.OneWay);
        public bool IsScannerClosed
        {
            get { return (bool)GetValue(IsScannerClosedProperty); }
            set { SetValue(IsScannerClosedProperty, value); }
        }

        public static readonly BindableProperty ShowScannerInstructionProperty =
            BindableProperty.Create(nameof(ShowScannerInstruction), typeof(bool), typeof(BarcodeScannerPage), false, BindingMode.OneWay,
                propertyChanged: ShowHideScannerInstruction);
        public bool ShowScannerInstruction
        {
            get { return (bool)GetValue(ShowScannerInstructionProperty); }
            set { SetValue(ShowScannerInstructionProperty, value); }
        }

        public static readonly BindableProperty ScanningDelayProperty =
            BindableProperty.Create(nameof(ScanningDelay), typeof(int), typeof(BarcodeScannerPage), default(int), BindingMode.OneWay);
        public int ScanningDelay
        {
            get { return (int)GetValue(ScanningDelayProperty); }
            set { SetValue(ScanningDelayProperty, value); }
        }

        public BarcodeScannerPage()
        {
            Title = Strings.Resources.ScannerTitle;

            // TryHarder with a single allowed format trades scanning speed for accuracy, and codes
            // in any other format are not reported.
            _zxing = new ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsScanning = true,
                Options = new MobileBarcodeScanningOptions()
                {
                    TryHarder = true,
                    PossibleFormats = new List<BarcodeFormat>() { BarcodeFormat.EAN_13 }
                }
            };

            this.SetBinding(OnScannedCommandProperty, nameof(OnScannedCommand));
            this.SetBinding(ScanningDelayProperty, nameof(ScanningDelay));
            // Two-way, so the view model sees the closed flag that OnAppearing and OnDisappearing
            // write.
            this.SetBinding(IsScannerClosedProperty, nameof(IsScannerClosed), BindingMode.TwoWay);

            this.SetBinding(ShowScannerInstructionProperty, nameof(ShowScannerInstruction));

            // The path resolves against the view model, because OnBindingContextChanged gives the
            // scanner the page's context; two-way lets the view model both read and switch
            // analysing.
            _zxing.SetBinding(ZXingScannerView.IsAnalyzingProperty, nameof(ZXingScannerView.IsScanning), BindingMode.TwoWay);

            _zxing.OnScanResult += (result) =>
            {
                // The result is handled on the main thread, and the IsScannerClosed check runs
                // there too, so a result queued after the page has gone is ignored.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (IsScannerClosed)
                        return;
                    
                    // Analysing is switched off before the command runs, so one code gives one
                    // command call; it resumes only when IsAnalyzing is set again, by the view
                    // model or by OnAppearing.
                    _zxing.IsAnalyzing = false;
                    OnScannedCommand.Execute(result.Text);
                });
            };

            // The flash button is offered only when the device reports a torch.
            _overlay = new ZXingDefaultOverlay
            {
                ShowFlashButton = _zxing.HasTorch
            };

            _overlay.FlashButtonClicked += (sender, e) =>
            {
                _zxing.IsTorchOn = !_zxing.IsTorchOn;
            };

            Grid mainGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { _zxing, _overlay }
            };

            MainContent = mainGrid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            IsScannerClosed = false;

            // Example: ScanningDelay 500 waits half a second before analysing, and the default 0
            // starts at once; if the page disappeared during the wait, analysing stays off.
            Task.Run(async () => 
            {
                await Task.Delay(ScanningDelay);
                Device.BeginInvokeOnMainThread(() => _zxing.IsAnalyzing = !IsScannerClosed);
            });
        }

        protected override void OnDisappearing()
        {
            IsScannerClosed = true;
            _zxing.IsAnalyzing = false;

            base.OnDisappearing();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            _zxing.BindingContext = BindingContext;
        }

        /// <summary>
        /// True puts the localized instruction at the bottom of the overlay; false empties that
        /// text.
        /// </summary>
        private static void ShowHideScannerInstruction(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is BarcodeScannerPage page)
            {
                var value = (bool) newValue;
                page._overlay.BottomText = value ? Strings.Resources.ScannerInstruction : string.Empty;
            }
        }
    }
}
