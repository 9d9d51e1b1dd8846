using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

/// <summary>
/// Post processes a token to support bitwise operations.
/// </summary>
internal sealed class BitwiseTokenTransformer : IBitwiseTokenTransformer
{
    /// <summary>
    /// The bitwise not char.
    /// </summary>
    private const string BitwiseNot = "~";

    /// <summary>
    /// The token start char.
    /// </summary>
    private const string Dollar = "$";

    /// <summary>
    /// The operator pattern,
    /// does not include greater then or less than because those are
    /// used in SFDL boolean operations and we would only split those up
    /// if they are implemented differently.
    /// </summary>
    private const string OperatorsPattern = @"[\~&|]|(<<)|(>>)|(!=)";

    /// <summary>
    /// The token wrapper format string.
    /// </summary>
    private const string TokenWrapperFormatString = "Convert.ToUInt32({0})";

    /// <summary>
    /// The token finder.
    /// </summary>
    private readonly IFindTokens tokenFinder;

    /// <summary>
    /// Initializes a new instance of the <see cref="BitwiseTokenTransformer"/> class.
    /// </summary>
    /// <param name="tokenFinder">
    /// The token finder.
    /// </param>
    public BitwiseTokenTransformer(ITokenFinder tokenFinder)
    {
        this.tokenFinder = tokenFinder;
    }

    /// <summary>
    /// Transforms a token to support bitwise not operations that may have been found.
    /// </summary>
    /// <param name="token">
    /// The token.
    /// </param>
    /// <returns>
    /// The token, maybe surrounded in parenthesis for the token wrapper.
    /// </returns>
    public string Process(string token)
    {
        // Keyed by the original text, so an inverted token that occurs more than once is queued
        // only once.
        var tokensToReplace = new Dictionary<string, string>();

        // All operators are matched, including & | << >> and !=, but only ~ is acted upon.
        foreach (var match in Regex.Matches(token, OperatorsPattern).Cast<Match>().OrderBy(x => x.Index))
        {
            if (match.Value != BitwiseNot)
            {
                continue;
            }

            // The token search starts just after the ~, so the found token excludes the operator.
            var newToken = this.tokenFinder.Find(false, token[(match.Index + 1) ..]);

            var originalToken = match.Value + newToken;
            var replacementToken = newToken;
            if (newToken.StartsWith(Dollar, StringComparison.Ordinal))
            {
                // A $ token is wrapped in Convert.ToUInt32 so that ~ works on an unsigned integer;
                // for example ~$a becomes ~Convert.ToUInt32($a).
                replacementToken = string.Format(TokenWrapperFormatString, newToken);
            }

            if (!tokensToReplace.ContainsKey(originalToken))
            {
                tokensToReplace.Add(originalToken, match.Value + replacementToken);
            }
        }

        // String.Replace changes every occurrence, including occurrences inside longer text that
        // contains the same sequence.
        return tokensToReplace.OrderByDescending(x => x.Key.Length).Aggregate(token, (current, tokenToReplace) => current.Replace(tokenToReplace.Key, tokenToReplace.Value));
    }
}
