using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

/// <summary>
/// Identifies fixed value sources (constants)
/// and generates unique ids.
///
/// do not confuse this with the math constants that are
/// in the FSL language.
/// </summary>
internal class FixedValueSourceIdentifier : IFixedValueSourceIdentifier
{
    /// <summary>
    /// Regex to Identify expressions like:
    /// "58.56". matches ones which have just
    /// numeric value precision etc.
    /// </summary>
    /// <remarks>Pass a timeSpan for amount of time to decode the Pattern.</remarks>
    private const string Pattern = @"-?\d+(\.\d+)?";

    /// <summary>
    /// The multiple values Pattern.
    /// </summary>
    /// <remarks>Pass a timeSpan for amount of time to decode the Pattern.</remarks>
    private const string MultipleValuesPattern = @"(-?\d+(?:\.\d+)?)";

    /// <summary>
    /// Gets the Single value format.
    /// </summary>
    /// <value>The Single value format.</value>
    private static readonly Regex SingleValueFormat = new(Pattern, RegexOptions.Compiled | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1));

    /// <summary>
    /// Gets the Multiple value format.
    /// </summary>
    /// <value>The Multiple value format.</value>
    private static readonly Regex MultipleValuesFormat = new(MultipleValuesPattern, RegexOptions.Compiled | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1));

    /// <summary>
    /// Generates a fixed value token for the provided <paramref name="code"/>.
    /// </summary>
    /// <param name="code">The expression.</param>
    /// <returns>A token that is prefixed with a fixed value prefix and a unique identifier.</returns>
    /// <exception cref="System.ArgumentException">
    /// Validation error. Input code is not in the expected format.
    /// </exception>
    public string Identify(string code)
    {
        // This runs before trimming, so "1 2" is rejected here as two numbers, rather than being
        // merged into "12".
        if (MultipleValuesFormat.Matches(code).Count > 1)
        {
            throw new ArgumentException("Validation error. Input code is not in the expected format.");
        }

        // Whitespace is removed so that, for example, " - 5" can match as -5.
        code = code.TrimAllWithInPlaceCharArray();
        var results = SingleValueFormat.Matches(code);
        if (results.Count != 1)
        {
            throw new ArgumentException("Validation error. Input code is not in the expected format.");
        }

        // Only a single number is allowed, but any surrounding text is dropped; "x5" gives #5.
        var constant = results[0].Groups[0].Value;

        // The # prefix marks the token as a fixed value, for example "58.56" becomes "#58.56".
        return $"#{constant}";
    }
}
