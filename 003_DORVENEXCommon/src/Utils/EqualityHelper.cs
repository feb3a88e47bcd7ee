/*
 * Compares objects by value. Compare recurses through the declared properties of class instances
 * and uses Equals for value types and strings. CheckEnumerable compares two sequences by count and
 * set difference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DORVENEX.Common.Utils
{
    public static class EqualityHelper
    {
        public static bool CheckEnumerable<T>(IEnumerable<T> enumerable1, IEnumerable<T> enumerable2)
        {
            // Except works on distinct values, so duplicates are not matched one to one. For
            // example, {1,1,2} and {1,2,2} both have three items and nothing in the first is
            // missing from the second, so the result is true.
            return enumerable1.Count() == enumerable2.Count() && !enumerable1.Except(enumerable2).Any();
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
