/*
 * Opens the products tab's root page; CreateParameter isn't overridden, so no parameter is passed.
 */
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class CategoriesPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.Products;

        public override TabType Tab => TabType.Products;

        public override bool IsRootPage => true;
    }
}
