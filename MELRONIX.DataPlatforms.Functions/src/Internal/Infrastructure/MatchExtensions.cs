/*
 * Failure returns the negation of Match.Success, such as true for Match.Empty; a null match throws
 * NullReferenceException.
 */
using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;

internal static class MatchExtensions
{
    public static bool Failure(this Match match)
    {
        return !match.Success;
    }
}
