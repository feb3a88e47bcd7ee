/*
 * Lets the user pick one sort order from a CategorySortOrders parameter and writes the choice back
 * into that parameter on confirmation. The options are wrapped in selectable items that carry
 * their position, and taps move the single selection. A reset command returns the selection to the
 * stored index and is enabled only while the two differ. The set command stores the selection and
 * closes the modal view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;


namespace DORVENEX.Common.ViewModels
{
    public class SortOrdersViewModel : BaseViewModel<CategorySortOrders>
    {
        private IRelayCommand _resetSortOrderCommand;

        public SortOrdersViewModel(INavigationService navigationService):base(navigationService)
        {
            Title = Resources.SortOrdersTitle;
            _resetSortOrderCommand = CommandFactory.Instance.Create(() => { SetSortOrderIndex(Parameter.SortOrderIndex); }, CanResetSortOrder);
            ResetSortOrderTapCommand = _resetSortOrderCommand;
            SortOrderTapCommand = CommandFactory.Instance.Create<SelectableSortOrder>(SelectSortOrder);
            SetSortCommand = CommandFactory.Instance.Create(SetSortAction);
        }

        public ICommand ResetSortOrderTapCommand { get; private set; }
        public ICommand SortOrderTapCommand { get; private set; }
        public ICommand SetSortCommand { get; private set; }
        public List<SelectableSortOrder> SortOrders { get; private set; }
        public string Label { get {return Parameter.Label; } }

        protected override void OnInitialize(CategorySortOrders parameter)
        {
            base.OnInitialize(parameter);
            // Each item's Index comes from IndexOf, and only the item at SortOrderIndex starts
            // selected. For example, with three orders and SortOrderIndex 1, the middle one is
            // selected.
            this.SortOrders = Parameter.SortOrders.Select(s => new SelectableSortOrder()
            {
                Index = Parameter.SortOrders.IndexOf(s),
                IsSelected = Parameter.SortOrders.IndexOf(s) == Parameter.SortOrderIndex,
                Label = s.Label
            }).ToList();
        }

        private void SelectSortOrder(SelectableSortOrder selectableSortOrder)
        {
            SetSortOrderIndex(selectableSortOrder.Index);
        }

        private async Task SetSortAction()
        {
            // The parameter changes only here in this class, so the stored index is updated only
            // when the set command runs.
            Parameter.SortOrderIndex = GetCurrentSelectedIndex();
            
            await CloseModalView(true);
        }

        private void SetSortOrderIndex(int index)
        {
            foreach(SelectableSortOrder s in this.SortOrders)
            {
                s.IsSelected = false;
            }

            // Clearing first keeps a single item selected. First throws if no item has the given
            // index.
            this.SortOrders.First(item => (item.Index == index)).IsSelected = true;
            // This re-evaluates the reset command. For example, with stored index 0, a tap on
            // index 2 enables it, and resetting to 0 disables it again.
            _resetSortOrderCommand.RaiseCanExecuteChanged();
        }

        private int GetCurrentSelectedIndex()
        {
            // Falls back to the stored index when the list is not built yet or nothing is
            // selected, which leaves reset disabled in that state.
            return this.SortOrders?.FirstOrDefault(s => s.IsSelected)?.Index ?? Parameter.SortOrderIndex;
        }

        private bool CanResetSortOrder()
        {
            return GetCurrentSelectedIndex() != Parameter.SortOrderIndex;
        }

        public class SelectableSortOrder : ObservableObject
        {
            bool _isSelected = false;
            public int Index { get; set; }
            public string Label { get; set; }
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    SetProperty(ref _isSelected, value);
                }
            }
        }
    }
}
