using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;

internal static class ListExtensions
{
    /// <summary>
    /// Searches a list using binary search to find a value.
    /// If not found and 'value' was inserted, it would reside at the index returned by this method.
    /// </summary>
    public static int BinarySearchIndexOf<T>(this IList<T> list, T value, IComparer<T> comparer = null)
    {
        if (list == null)
        {
            throw new System.ArgumentNullException(nameof(list));
        }

        comparer ??= Comparer<T>.Default;

        int lower = 0;
        int upper = list.Count - 1;

        while (lower <= upper)
        {
            // Written this way so that lower + upper cannot overflow int.
            int middle = lower + ((upper - lower) / 2);
            int comparisonResult = comparer.Compare(value, list[middle]);

            if (comparisonResult == 0)
            {
                return middle; // Element found
            }

            if (comparisonResult < 0)
            {
                upper = middle - 1;
            }
            else
            {
                lower = middle + 1;
            }
        }

        return lower;
    }
}
