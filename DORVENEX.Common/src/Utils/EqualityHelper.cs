/*
 * Compares objects by value. Compare recurses through the items of collections and the declared
 * properties of other class instances, and uses Equals for value types and strings.
 * CheckEnumerable compares two sequences as multisets: each item must occur as often in both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DORVENEX.Common.Utils
{
    public static class EqualityHelper
    {
        public static bool CheckEnumerable<T>(IEnumerable<T> enumerable1, IEnumerable<T> enumerable2)
        {
            // Duplicates are matched one to one: {1,1,2} and {1,2,2} differ.
            return enumerable1.Count() == enumerable2.Count() && enumerable1.GroupBy(item => item).All(group => enumerable2.Count(item => Equals(item, group.Key)) == group.Count());
        }

        public static bool Compare(object obj, object another)
        {
            if (obj == another)
            {
                return true;
            }

            if (obj == null || another == null || obj.GetType() != another.GetType())
            {
                return false;
            }

            // basic type comparison
            if (!obj.GetType().GetTypeInfo().IsClass || obj is string)
            {
                return obj.Equals(another);
            }

            // collections compare item by item, in order
            if (obj is IEnumerable items)
            {
                var otherItems = ((IEnumerable)another).Cast<object>().ToList();
                var itemList = items.Cast<object>().ToList();
                return itemList.Count == otherItems.Count && itemList.Zip(otherItems, Compare).All(equal => equal);
            }

            // object type comparison using reflection
            var result = true;

            // Only properties declared on the runtime type itself are walked, and the loop visits
            // all of them even after a difference is found.
            foreach (var pi in obj.GetType().GetTypeInfo().DeclaredProperties)
            {
                var objValue = pi.GetValue(obj);
                var anotherValue = pi.GetValue(another);

                // if the values are different then the result is false
                if (!Compare(objValue, anotherValue))
                {
                    result = false;
                }
            }

            return result;
        }
    }
}
