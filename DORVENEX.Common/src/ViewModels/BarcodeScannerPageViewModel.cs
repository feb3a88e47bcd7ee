/*
 * Takes each code the scanner reports through OnScannedCommand, asks the product service for it
 * inside BusyAction, and then either opens the product's detail page as a modal or shows a message
 * and sets IsScanning back to true. IsScanning and IsScannerClosed are bindable flags for the
 * scanner view, while ScanningDelay and ShowScannerInstruction are fixed values.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;

namespace DORVENEX.Common.ViewModels
{
    /// <summary>
    /// Looks up a scanned code in the shop and opens the product's detail page; an unknown code is
    /// reported and scanning goes on.
    /// </summary>
    public class BarcodeScannerPageViewModel : BaseViewModel<object>
    {
        private readonly IProductService _productService;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Starts true, so the view scans from the moment it is bound.
        /// </summary>
        private bool _isScanning = true;
        private bool _isScannerClosed;

        public BarcodeScannerPageViewModel(INavigationService navigationService, IProductService productService, IDialogService dialogService)
            : base(navigationService)
        {
            _productService = productService;
            _dialogService = dialogService;

            Title = Resources.ScannerTitle;
            // The lambda returns OnScanned's task, so an awaiting command can wait for the lookup
            // to end.
            OnScannedCommand = CommandFactory.Instance.Create<string>(code => OnScanned(code));
        }

        public ICommand OnScannedCommand { get; private set; }

        /// <summary>
        /// Milliseconds the scanner waits after appearing before it analyzes.
        /// </summary>
        public int ScanningDelay => 1000;

        public bool ShowScannerInstruction => true;

        public bool IsScanning
        {
            get { return _isScanning; }
            set { SetProperty(ref _isScanning, value); }
        }

        public bool IsScannerClosed
        {
            get { return _isScannerClosed; }
            set { SetProperty(ref _isScannerClosed, value); }
        }

        private async Task OnScanned(string code)
        {
            await BusyAction(async () =>
            {
                var product = await _productService.GetProductByCode(code);
                // A null result means the shop knows no product for this code.
                if (product == null)
                {
                    await _dialogService.ShowMessage(Resources.ScannerProductNotAvailable);
                    // This view model only ever sets the flag to true, so anything that stops
                    // scanning after a read has to happen outside it.
                    IsScanning = true;
                    return;
                }

                // The detail page takes the product's page address, the same kind of string the
                // product detail URL listener passes.
                await NavigationService.NavigateToModal(NavigationTarget.ProductDetail, product.DetailsPageUrl);
            });
        }
    }
}
