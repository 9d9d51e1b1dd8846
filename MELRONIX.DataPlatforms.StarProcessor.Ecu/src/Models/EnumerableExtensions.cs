/*
 * Reports whether a sequence has more than a given number of elements. It stops as soon as that
 * count is passed, so with minimumCount 1 it returns true on the second element.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

internal static class EnumerableExtensions
{
    public static bool CountIsGreaterThan<T>(this IEnumerable<T> enumerable, int minimumCount)
    {
        int count = 0;
        using (var enumerator = enumerable.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (++count > minimumCount)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
