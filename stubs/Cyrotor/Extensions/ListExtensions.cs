// Framework replacement: Cyrotor.Extensions, helpers on the collections.
namespace Cyrotor.Extensions
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Helpers on lists.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Searches a sorted list with a comparison of each item against the sought one: the
        /// index of a match, else the bitwise complement of where it would be inserted.
        /// </summary>
        public static int BinarySearch<T>(this List<T> list, Func<T, int> comparison)
        {
            int low = 0;
            int high = list.Count - 1;
            while (low <= high)
            {
                int middle = low + ((high - low) / 2);
                int order = comparison(list[middle]);
                if (order == 0)
                {
                    return middle;
                }

                if (order < 0)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle - 1;
                }
            }

            return ~low;
        }

        /// <summary>
        /// Joins the items' texts with a separator; an empty list gives the empty text.
        /// </summary>
        public static string ToString<T>(this IEnumerable<T> items, Func<T, string> selector, string separator, string emptyText)
        {
            string text = string.Join(separator, System.Linq.Enumerable.Select(items, selector));
            return text.Length == 0 ? emptyText : text;
        }
    }
}
