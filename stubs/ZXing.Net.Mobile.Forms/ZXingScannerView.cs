// Stand-in for the ZXing.Net.Mobile.Forms package: the scanner view. The host plays the camera:
// Scan(code) raises OnScanResult with a ZXing Result while the view is scanning and analyzing and
// the code's format (13 digits EAN_13, 8 digits EAN_8, anything else CODE_128) is one of
// Options.PossibleFormats. There is no torch here.
using System.Linq;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false, BindingMode.TwoWay);

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true, BindingMode.TwoWay);

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false, BindingMode.TwoWay);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning
        {
            get { return (bool)GetValue(IsScanningProperty); }
            set { SetValue(IsScanningProperty, value); }
        }

        public bool IsAnalyzing
        {
            get { return (bool)GetValue(IsAnalyzingProperty); }
            set { SetValue(IsAnalyzingProperty, value); }
        }

        public bool IsTorchOn
        {
            get { return (bool)GetValue(IsTorchOnProperty); }
            set { SetValue(IsTorchOnProperty, value); }
        }

        public bool HasTorch
        {
            get { return false; }
        }

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();

        /// <summary>The camera sees a code; returns whether OnScanResult was raised.</summary>
        public bool Scan(string code)
        {
            if (string.IsNullOrEmpty(code) || !IsScanning || !IsAnalyzing)
            {
                return false;
            }

            BarcodeFormat format = FormatOf(code);
            var formats = Options?.PossibleFormats;
            if (formats != null && formats.Count > 0 && !formats.Contains(format))
            {
                return false;
            }

            OnScanResult?.Invoke(new Result(code, null, null, format));
            return true;
        }

        private static BarcodeFormat FormatOf(string code)
        {
            bool digits = code.All(c => c >= '0' && c <= '9');
            if (digits && code.Length == 13)
            {
                return BarcodeFormat.EAN_13;
            }
            if (digits && code.Length == 8)
            {
                return BarcodeFormat.EAN_8;
            }
            return BarcodeFormat.CODE_128;
        }
    }
}
