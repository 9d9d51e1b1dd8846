/*
 * Makes sure the code ends with a semicolon, adding one only when it is missing.
 */
using System;
using System.Globalization;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    internal class SanitiseSemicolonTransformer : ISanitiseSemicolonTransformer
    {
        private const char SemiColon = ';';

        public string Process(string code)
        {
            // Only the last character counts, so "a; " gets another, giving "a; ;".
            if (code.EndsWith(SemiColon.ToString(CultureInfo.InvariantCulture), StringComparison.Ordinal))
            {
                return code;
            }

            return $"{code}{SemiColon}";
        }
    }
}
