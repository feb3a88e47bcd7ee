/*
 * Presents the view model's items as a single-choice list by wrapping each one in a SelectableItem
 * whose IsSelected flag the list view toggles. ChangeCommand passes the flagged item back to the
 * view model's own ChangeCommand. The wrappers are rebuilt whenever the binding context changes,
 * so selection state is held only in this view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DORVENEX.Base.Enums;
using DORVENEX.Common.Models;
using DORVENEX.Common.Utils;
using DORVENEX.Common.Utils.Extensions;
using DORVENEX.Common.ViewModels.Popups;
using Xamarin.Forms;

namespace DORVENEX.Common.Views.Popups
{
    public partial class EditProductAttribute : ContentView
    {
        public class SelectableItem : ObservableObject
        {
            private bool _isSelected;
            public object Item { get; set; }

            public bool IsSelected
            {
                get { return _isSelected; }
                set { SetProperty(ref _isSelected, value); }
            }
        }

        public EditProductAttribute()
        {
            // This is assigned before InitializeComponent and raises no change notification, so
            // anything bound during initialisation already sees the command.
            ChangeCommand =
                CommandFactory.Instance.Create(
                    () => ChangeAction(),
                    executeOnPrivilege: PrivilegeType.None);

            InitializeComponent();

            listView.ItemSelected += ListView_ItemSelected;
        }

        public ICommand ChangeCommand { get; private set; }

        public List<SelectableItem> Items { get; private set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateItems();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null selection would otherwise clear every flag, which leaves ChangeAction falling
            // back to the first item.
            if (e.SelectedItem == null)
                return;
            foreach (SelectableItem item in Items)
                item.IsSelected = item == e.SelectedItem;
        }

        private void UpdateItems()
        {
            var viewModel = BindingContext as EditProductAttributeViewModel;
            if (viewModel != null && viewModel.Items.Any())
            {
                // With no stored selection, the first item starts out selected: for items A and B
                // with SelectedItem null, A is flagged and B is not. Because selectedItem is typed
                // object, == compares references.
                object selectedItem = viewModel.SelectedItem ?? viewModel.Items.First();
                Items = viewModel.Items.Select(i => new SelectableItem
                {
                    IsSelected = i == selectedItem,
                    Item = i
                }).ToList();
            }
            else
                Items = new List<SelectableItem>();
            // Items raises no notification when it is set, so the list's bindings are told about
            // the change here.
            OnPropertyChanged("Items");
        }

        private void ChangeAction()
        {
            var viewModel = BindingContext as EditProductAttributeViewModel;
            if (viewModel != null)
                viewModel.ChangeCommand.ExecuteIfPossible((SelectedItem ?? Items.FirstOrDefault())?.Item);
        }

        private SelectableItem SelectedItem
        {
            get { return Items.FirstOrDefault(i => i.IsSelected); }
        }
    }
}
