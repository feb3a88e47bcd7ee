/*
 * Supplies the product editor with the list to edit and how to present it: modal details, the
 * minimum order quantity, and the popup and info view kinds. UseCustomEditAction says for each
 * product whether CustomEditAction takes over.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Interfaces
{
    /// <summary>
    /// A list of products that ProductEditViewModel edits.
    /// </summary>
    public interface IProductEditHost
    {
        ObservableCollection<Product> Products { get; }

        bool DisplayProductDetailsPageModally { get; }

        int? MinOrderQuantity { get; }

        ProductPopUpViewTypes PopUpViewType { get; }

        ProductInfoViewType ProductInfoViewType { get; }

        bool UseCustomEditAction(Product product);

        Task CustomEditAction(Product product);

        Task ProductEditAction(ProductEditActionParam productEditActionParam);
    }
}
