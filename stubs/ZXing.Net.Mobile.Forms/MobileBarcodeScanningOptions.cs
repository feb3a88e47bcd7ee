// Stand-in for the ZXing.Net.Mobile package: the scanning options the app sets.
using System.Collections.Generic;
using ZXing;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? TryHarder { get; set; }

        /// <summary>The formats the scanner reports; null or empty accepts any.</summary>
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}
