/*
 * Lists the memory cache's slots; each key holds one value, so saving under a key replaces what it
 * held.
 */
namespace DORVENEX.Base.Enums
{
    public enum MemoryCacheKey
    {
        DorvenexUrls,
        Categories,
        CategorySortOrders,
        CalculatorConfiguration,
        HotSearches,
        FactFinderParams,
        LoginHomeBackgroundImage,
        MyAccountBackgroundImage,
        CategoriesBackgroundImage,
        TextInfo
    }
}
