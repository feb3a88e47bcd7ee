/*
 * Holds the state bound by an attribute-choice popup: the candidate items, the chosen item, the
 * command applied on change, and a caption with a preset default.
 */
using System.Collections.Generic;
using System.Windows.Input;
using DORVENEX.Common.Models;
using DORVENEX.Common.Utils;

namespace DORVENEX.Common.ViewModels.Popups
{
    public class EditProductAttributeViewModel:ObservableObject
    {
        #region Public fields 

        public ICommand ChangeCommand { get; set; }

        public IList<object> Items { get; set; }

        public object SelectedItem { get; set; }
        public string Caption { get; set; } = "Farbe aendern";
        #endregion
    }
}
