/*
 * Offers the edit actions for a product: changing its quantity, opening its details page and
 * removing it. Every action relies on an IProductEditHost supplied through SetHost. The host
 * decides whether its own edit action replaces the action sheet and whether details open modally,
 * and it supplies quantity limits and popup view types. Each completed change goes back to the
 * host through ProductEditAction, as a ProductEditActionParam naming the action type, the chosen
 * button caption and the product.
 */
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Popups;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;
using DORVENEX.Common.ViewModels.Popups;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels
{
    public class ProductEditViewModel : BaseViewModel<Product>
    {
        private readonly IDialogService _dialogService;
        private readonly IPopupService _popupService;
        /// <summary>
        /// This is set only through SetHost and is read by every action, so SetHost must be called
        /// before any command is executed.
        /// </summary>
        private IProductEditHost _productEditHost;
        
        public ProductEditViewModel(INavigationService navigationService, IDialogService dialogService, IPopupService popupService) : base(navigationService)
        {
	        _dialogService = dialogService;
            _popupService = popupService;

            EditProductCommand = CommandFactory.Instance.Create<Product>((Product product) => { return EditProductAction(product); });
         	GoToProductDetailsCommand = CommandFactory.Instance.Create<Product>((product) => { return GoToProductDetails(product); });
            // The quick path passes true so that ChangeQuantity shows the quick quantity popup,
            // with the quantity button text as the caption.
            QuickChangedQuantityCommand = CommandFactory.Instance.Create<Product>((product) => { return ChangeQuantity(product, Resources.Button_QuantityText,true); });
        }

        public ICommand EditProductCommand { get; private set; }
        public ICommand GoToProductDetailsCommand { get; private set; }
        public ICommand QuickChangedQuantityCommand { get; private set; }

        public void SetHost(IProductEditHost host)
        {
            _productEditHost = host;
        }

        private async Task EditProductAction(Product product)
        {
            if (_productEditHost.UseCustomEditAction(product))
            {
                await _productEditHost.CustomEditAction(product);
            }
            else
            {
                List<string> buttons = new List<string>() { Resources.Button_QuantityText, Resources.Button_GoToProductDetails, Resources.Button_RemoveText };

                // Nothing runs when the sheet returns null or an empty string.
                string button = await _dialogService.DisplayActionSheet(null, buttons.ToArray());
                if (!string.IsNullOrEmpty(button))
                {
                    // The choice is mapped back by its position in buttons, so the order of that
                    // list and the case numbers must change together. For example, picking the
                    // remove text gives index 2.
                    switch (buttons.IndexOf(button))
                    {
                        case 0: await ChangeQuantity(product, button); break;
                        case 1: await GoToProductDetails(product); break;
                        case 2: await RemoveProduct(product,button); break;
                        case 3: await ChangeAttribute(product, button); break;
                    }
                }
            } 
        }

        public Task GoToProductDetails(Product product)
        {
            // Both paths pass the product's DetailsPageUrl as the navigation parameter; only the
            // modal or non-modal presentation differs.
            if(!_productEditHost.DisplayProductDetailsPageModally)
            {
                return NavigationService.NavigateTo(NavigationTarget.ProductDetail, product.DetailsPageUrl);
            }

            return NavigationService.NavigateToModal(NavigationTarget.ProductDetail, product.DetailsPageUrl);
        }

        private async Task ChangeAttribute(Product product, string caption)
        {
            List<object> attributes = new List<object>(){"Red","Green","Blue"};
            
            await _popupService.ShowPopup(PopupType.EditProductAttribute, new EditProductAttributeViewModel()
            {
                ChangeCommand = CommandFactory.Instance.Create<object>(async (data) => 
                {
                    await _popupService.HidePopup();
                    await _productEditHost.ProductEditAction(new ProductEditActionParam()
                    {
                        ActionCaption = caption,
                        ActionData = data,
                        ActionType = ProductEditActionType.AttributeChanged,
                        Product = product
                    });

                }),
                Items = attributes
            });
        }

        private Task ChangeQuantity(Product product, string caption, bool quickChange = false)
        {
            // The popup work is posted to the main thread from a started task. The returned task
            // therefore finishes once that work is queued, not when the popup is shown or
            // confirmed.
            return Task.Factory.StartNew(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    EditProductViewModel viewModel = new EditProductViewModel(_dialogService)
                    {
                        ConfirmCommand = CommandFactory.Instance.Create<EditProductViewModel>(async (EditProductViewModel p) =>
                        {
                            await _popupService.HidePopup();
                            // The quantity is passed to the host as ActionData from the popup view
                            // model; the product's Quantity is not written here.
                            await _productEditHost.ProductEditAction(new ProductEditActionParam()
                            {
                                ActionCaption = caption,
                                ActionData = p.Quantity,
                                ActionType = ProductEditActionType.QuantityChanged,
                                Product = p.Product
                            });

                        }),
                        Quantity = product.Quantity,
                        Product = product,
                        MinValue = _productEditHost.MinOrderQuantity ?? product.MinOrderQuantity,
                        PopUpViewType = _productEditHost.PopUpViewType,
                        ProductInfoViewType = _productEditHost.ProductInfoViewType
                    };

                    // The product is flagged while the popup is open, and the close callback given
                    // to the popup service clears the flag for both popup kinds.
                    product.IsQuantityChanging = true;
                    if (quickChange)
                    {
                        await _popupService.ShowCustomPopup(PopupType.QuickEditProductQuantity, viewModel, () =>
                        {
                            product.IsQuantityChanging = false;
                        });
                    }
                    else
                    {
                        await _popupService.ShowPopup(PopupType.EditProductQuantity, viewModel, () =>
                        {
                            product.IsQuantityChanging = false;
                        });
                    }
                });
            });
        }
        
        private async Task RemoveProduct(Product product,string caption)
        {
            // Removal happens only after the dialog confirms it. The product leaves the host's
            // Products collection before the host is told, and no ActionData is sent.
            if(await _dialogService.Remove(product.Name) && _productEditHost != null)
            {
                _productEditHost.Products.Remove(product);
                await _productEditHost.ProductEditAction(new ProductEditActionParam()
                {
                    ActionCaption = caption,
                    ActionType = ProductEditActionType.Removed,
                    Product = product
                });
            }
        }
    }
}
