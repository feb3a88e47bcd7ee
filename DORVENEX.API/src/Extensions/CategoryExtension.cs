/*
 * Flattens a category tree into one lazy sequence.
 */
using System.Collections.Generic;
using DORVENEX.API.Models;

namespace DORVENEX.API.Extensions
{
    public static class CategoryExtension
    {
        /// <summary>
        /// Walks the tree in pre-order by yielding the root first and then recursing into each
        /// subcategory. A tree A{B{C},D} yields A, B, C, D, and a null SubCategories list ends that
        /// branch.
        /// </summary>
        public static IEnumerable<Category> GetChildCategories(this Category rootCategory)
        {
            yield return rootCategory;
            if (rootCategory.SubCategories != null)
            {
                foreach (var subCategory in rootCategory.SubCategories)
                {
                    foreach (var nestedSubCategory in GetChildCategories(subCategory))
                    {
                        yield return nestedSubCategory;
                    }
                }
            }
        }
    }
}
