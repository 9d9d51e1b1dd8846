/*
 * Returns the first or last numeric literal in a piece of text, or an empty string when there is
 * none.
 */
using System.Text.RegularExpressions;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    internal class NumberFinder : IFindTokens
    {
        /// <summary>
        /// The lookbehind skips digits inside names: in "x2 + 3.5" only "3.5" matches.
        /// </summary>
        private const string NumberPattern = @"(?<!\w)([-0-9]+(?:\.[0-9]*)?)";

        public string Find(bool reverse, string text)
        {
            var matches = Regex.Matches(text, NumberPattern);
            if (matches.Count <= 0)
            {
                return string.Empty;
            }

            // Reverse picks the last match, so for "2 + 3.5" it gives "3.5", and forward gives
            // "2".
            var index = reverse ? matches.Count - 1 : 0;
            return matches[index].Value;
        }
    }
}
