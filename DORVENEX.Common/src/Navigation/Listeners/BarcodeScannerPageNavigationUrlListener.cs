/*
 * Describes navigation to the BarcodeScanner target, which is shown as a modal page.
 */
namespace DORVENEX.Common.Navigation.Listeners
{
    public class BarcodeScannerPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.BarcodeScanner;
        public override bool DisplayModal => true;
    }
}
