/*
 * Returns the first or last $token in a piece of text, or an empty string when there is none.
 */
using System.Text.RegularExpressions;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    internal sealed class TokenFinder : ITokenFinder, IFindTokens
    {
        /// <summary>
        /// The lookahead needs a delimiter after the name, so "$a + $b;" yields "$a" and "$b".
        /// </summary>
        private const string TokenPattern = @"\$([a-zA-Z0-9:_]*)(?=[ ;\r\n^=|%!?*{}&~+-/()\[\]>><<])";

        public string Find(bool reverse, string text)
        {
            var tokenMatches = Regex.Matches(text, TokenPattern);
            if (tokenMatches.Count <= 0)
            {
                return string.Empty;
            }

            // Reverse picks the last match, so "$a + $b;" gives "$b".
            var index = reverse ? tokenMatches.Count - 1 : 0;
            return tokenMatches[index].Value;
        }
    }
}
