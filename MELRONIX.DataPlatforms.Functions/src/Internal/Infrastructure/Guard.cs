/*
 * Throws ArgumentException naming the parameter when a string is null or empty; whitespace-only
 * strings pass.
 */
using System;

namespace MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;

internal static class Guard
{
    public static void IsNullOrEmpty(string value, string name)
    {
        if(string.IsNullOrEmpty(value))
        {
            throw new ArgumentException($"Parameter '{name}' cannot be null or empty.");
        }
    }
}
