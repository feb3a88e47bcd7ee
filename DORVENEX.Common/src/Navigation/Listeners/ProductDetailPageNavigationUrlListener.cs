using System;

namespace DORVENEX.Common.Navigation.Listeners
{
    /// <summary>
    /// The URL part after product/ is the escaped address of the product's shop page.
    /// </summary>
    public class ProductDetailPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.ProductDetail;

        public override object CreateParameter(string url)
        {
            return Uri.UnescapeDataString(GetUrlPart(url, 1));
        }
    }
}
