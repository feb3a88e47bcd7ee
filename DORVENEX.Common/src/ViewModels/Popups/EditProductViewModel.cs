/*
 * Backs a product quantity popup. The plus and minus commands step Quantity, and the MinValue and
 * MaxValue bounds (1 and 99 by default) drive the IsMinValue and IsMaxValue flags that bindings
 * read. Quantity itself is never clamped. Instead, ControlConfirmAction checks it when the user
 * confirms, shows a localized error through the dialog service, and forwards to the externally
 * assigned ConfirmCommand only when the quantity is acceptable. IsEmpty, Product and
 * ConfirmCommand are set from outside, and Product must be non-null once an in-range quantity is
 * confirmed.
 */
using System;
using System.Windows.Input;
using DORVENEX.Common.Models;
using DORVENEX.Common.Utils;
using System.Threading.Tasks;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Utils.Extensions;
using DORVENEX.Common.Strings;

namespace DORVENEX.Common.ViewModels.Popups
{
    public class EditProductViewModel:ObservableObject
    {
        #region Private fields
        private const int DefaultMinProductQuantity = 1;
        private const int DefaultMaxProductQuantity = 99;        

        private readonly IDialogService _dialogService;

        /// <summary>
        /// Starts at 0, which is below the default minimum of 1, so IsMinValue reads true until a
        /// quantity is assigned.
        /// </summary>
        private int _quantity;
        private int _minValue = DefaultMinProductQuantity;
        private int _maxValue = DefaultMaxProductQuantity;
        #endregion

        #region Construtor


        public EditProductViewModel(
            IDialogService dialogService)
        {
            _dialogService = dialogService;

            // Steps change Quantity without checking the bounds; the setter raises both flags, so
            // at Quantity 99 with MaxValue 99 bindings see IsMaxValue become true.
            PlusProductQuantityCommand = CommandFactory.Instance.Create(() =>
            {
                Quantity++;
            });

            MinusProductQuantityCommand = CommandFactory.Instance.Create(() =>
            {
                Quantity--;
            });

            ControlConfirmCommand = CommandFactory.Instance.Create(()=>ControlConfirmAction());
            
        }
        #endregion

        #region Public fields 
        public bool IsEmpty{ get; set; }
        /// <summary>
        /// Uses &lt;= and &gt;=, so a quantity already past a bound also reports as being at that
        /// bound.
        /// </summary>
        public bool IsMinValue=>Quantity <= MinValue;
        public bool IsMaxValue=>Quantity >= MaxValue;
        public int MinValue
        {
            get { return _minValue; }
            set
            {
                SetProperty(ref _minValue, value);
                // Assigning Quantity to itself does not change its value; the explicit
                // notification below is what tells bindings that IsMinValue may have flipped, for
                // example when MinValue rises from 1 to 5 while Quantity is 3.
                Quantity = Quantity;
                OnPropertyChanged(nameof(IsMinValue));
            }
        }
        public int MaxValue
        {
            get { return _maxValue; }
            set
            {
                SetProperty(ref _maxValue, value);
                // Same pattern for the upper bound: lowering MaxValue from 99 to 10 while Quantity
                // is 12 makes IsMaxValue true.
                Quantity = Quantity;
                OnPropertyChanged(nameof(IsMaxValue));
            }
        }
        public int Quantity
        {
            get { return _quantity; }
            set
            {
                // Both flags depend on Quantity, so they are raised only when the stored value
                // actually changed.
                if (SetProperty(ref _quantity, value))
                {
                    OnPropertyChanged(nameof(IsMinValue));
                    OnPropertyChanged(nameof(IsMaxValue));
                }
            }
        }

        public Enums.ProductPopUpViewTypes PopUpViewType { get; set; }
        public Enums.ProductInfoViewType ProductInfoViewType { get; set; }
        public Product Product { get; set; }
        public ICommand PlusProductQuantityCommand { get; private set; }

        public ICommand MinusProductQuantityCommand { get; private set; }

        public ICommand ControlConfirmCommand { get; private set; }
        

        public ICommand ConfirmCommand { get; set; }

        public ICommand ShowProductDetailsCommand { get; set; }

        public ICommand AddToTrackedProductsListCommand { get; set; }
        #endregion

        #region Public Methods
        public async Task ControlConfirmAction()
        {
            // IsEmpty is checked first, and an empty entry reports the allowed range MinValue to
            // MaxValue instead of judging any quantity.
            if (IsEmpty)
            {
                await _dialogService.ShowError(string.Format(Resources.ProductPopup_InvalidNumberFormat, MinValue, MaxValue), Resources.ProductPopup_InvalidNumberTitle);
            }
            else if (Quantity < MinValue)
            {
                // Picks the PlFormat text when MinValue is above 1 and the SinFormat text
                // otherwise; for example, MinValue 5 with Quantity 3 shows the PlFormat message
                // with 5.
                if (MinValue > 1)
                    await _dialogService.ShowError(string.Format(Resources.ProductNotReachedMinimumOrderQuantitiesPlFormat, MinValue), Resources.ProductPopup_InvalidNumberTitle);
                else
                    await _dialogService.ShowError(string.Format(Resources.ProductNotReachedMinimumOrderQuantitiesSinFormat, MinValue), Resources.ProductPopup_InvalidNumberTitle);
            }
            else if (Quantity > MaxValue)
            {
                // A quantity above the bound, such as 120 with MaxValue 99, reports 99.
                await _dialogService.ShowError(string.Format(Resources.ProductNotReachedMaximumOrderQuantitiesFormat, MaxValue), Resources.ProductPopup_InvalidNumberTitle);
            }
            else if (MinValue != Product.MinOrderQuantity && Quantity > MinValue && Quantity < Product.MinOrderQuantity)
            {
                // Reached only when Quantity lies between MinValue and MaxValue and MinValue
                // differs from the product's own minimum. For example, MinValue 1,
                // Product.MinOrderQuantity 10 and Quantity 4 is rejected with 10. A Quantity equal
                // to MinValue passes because the test uses a strict >.
                if (Product.MinOrderQuantity > 1)
                    await _dialogService.ShowError(string.Format(Resources.ProductNotReachedMinimumOrderQuantitiesPlFormat, Product.MinOrderQuantity), Resources.ProductPopup_InvalidNumberTitle);
                else
                    await _dialogService.ShowError(string.Format(Resources.ProductNotReachedMinimumOrderQuantitiesSinFormat, Product.MinOrderQuantity), Resources.ProductPopup_InvalidNumberTitle);
            }
            else
            {
                // Every check passed, so the popup itself is handed over as the parameter; nothing
                // runs while ConfirmCommand is unset.
                ConfirmCommand?.ExecuteIfPossible(this);
            }
        }
        #endregion
    }
}
