/*
 * Shows a checkout page in a web view and watches its navigations for the end of checkout. Each
 * time the page appears, the address is taken from the navigation parameter and a tracking event
 * is sent. When a navigation passes the end-of-checkout check, it is cancelled and the modal is
 * closed. A toast then shows either the text named by the URL's TextInfoKey query value or the
 * cancel-payment text.
 */
using System;
using System.Text;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Models.Tracking;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;
using Xamarin.Forms;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Navigation;
using TextType = DORVENEX.Common.Enums.TextType;

namespace DORVENEX.Common.ViewModels
{
    public class BasketCheckoutViewModel : BaseWebViewViewModel<string>
    {
        private readonly ITextService _textService = null;
        private readonly ITrackingService _trackingService = null;
        public BasketCheckoutViewModel(INavigationService navigationService,
                                        IDialogService dialogService,
                                        ITextService textService,
                                        ITrackingService trackingService) :base(navigationService, dialogService)
        {
            _textService = textService;
            _trackingService = trackingService;
            Title = Resources.BasketCheckoutTitle;
        }

        protected override void DoOnAppearing()
        {
            base.DoOnAppearing();

            if (Parameter != null)
            {
                Url = Parameter;
            }

            _trackingService.Track(new CheckoutTarckingData() { StartingChackoutPage = 1 });
        }

        protected override async void OnNavigating(WebNavigatingEventArgs e)
        {
            if (e.Url.IsEndOfBasketCheckoutUrl())
            {
                // This is set before the first await because the method is async void. Control
                // returns to the event raiser at that first await, so the raiser reads Cancel then
                // and a later assignment would come too late.
                e.Cancel = true;

                if (DeviceHelper.IsiOS)
                {
                    await NavigationService.CloseModal(true);
                }
                else
                {
                    NavigationService.CloseModal(true);
                }

                string textInfoKey = UrlHelper.GetQueryStringValue(e.Url, "TextInfoKey");
                string message = string.Empty;
                
                if (!string.IsNullOrEmpty(textInfoKey))
                {
                    message = _textService.GetString(textInfoKey);
                }

                // The fallback applies when the key is missing or the text service returns nothing
                // for it. For example, a URL without TextInfoKey goes straight to the
                // cancel-payment text, and no toast appears if that is empty too.
                if (string.IsNullOrEmpty(message))
                {
                    message = _textService.GetString(TextType.CancelPaymentMessage);
                }

                if (!string.IsNullOrEmpty(message))
                {
                    DialogService.ShowToast(message);
                }
            }


            base.OnNavigating(e);
        }
    }
}
