/*
 * Backs the start page. It offers a command that opens the calculator home as a modal, and it
 * keeps the shared basket count in step with the login state.
 */
using DORVENEX.Base.Helpers;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Utils;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicationStateModel = DORVENEX.Common.Models.ApplicationStateModel;

namespace DORVENEX.Common.ViewModels
{
    public class MainPageViewModel : BaseViewModel<object>
    {
        private readonly IBasketService _basketService;

        public MainPageViewModel(INavigationService navigationService, IBasketService basketService) : base(navigationService)
        {
            _basketService = basketService;

            GoToCalculatorPageCommand = CommandFactory.Instance.Create(() => NavigationService.NavigateToModal(NavigationTarget.CalculatorHome));

            // Subscribing in the constructor lets the basket count refresh on login whether or not
            // the page is on screen.
            ApplicationStateModel.Instance.PropertyChanged += ApplicationState_PropertyChanged;
        }

        public ICommand GoToCalculatorPageCommand { get; private set; }

        private void ApplicationState_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to IsLoggedIn that ends in true refreshes BasketCount, which is
            // fetched synchronously from the basket service. Logging out leaves the count as it
            // is.
            if (e.PropertyName == nameof(ApplicationStateModel.IsLoggedIn))
            {
                if (ApplicationStateModel.Instance.IsLoggedIn)
                {
                    ApplicationStateModel.Instance.BasketCount = _basketService.GetBasketQuantity();
                }
            }
        }
    }
}
