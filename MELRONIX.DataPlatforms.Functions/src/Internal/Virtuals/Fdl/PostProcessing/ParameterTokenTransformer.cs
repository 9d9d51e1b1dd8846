/*
 * Rewrites each distinct $token in the code through the injected SFDL token transformer, putting
 * the result back in place of every whole occurrence.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    internal sealed class ParameterTokenTransformer : IParameterTokenTransformer
    {
        /// <summary>
        /// A token only matches when a delimiter follows it, so a token at the very end of the code
        /// is missed unless something such as a semicolon comes after it.
        /// </summary>
        private const string Pattern = @"\$([a-zA-Z0-9:_]*)(?=[ ;\r\n^=|%!?*{}&~+-/()\[\]>><<])";

        private readonly ISfdlTokenTransformer sfdlTokenTransformer;

        public ParameterTokenTransformer(ISfdlTokenTransformer sfdlTokenTransformer)
        {
            this.sfdlTokenTransformer = sfdlTokenTransformer;
        }

        public string Process(string code, IImmutableList<string> appGroups)
        {
            var matches = Regex.Matches(code, Pattern);
            if (matches.Count <= 0)
            {
                return code;
            }

            // Distinct avoids transforming the same token twice. Replace only hits whole tokens,
            // so tokens that begin with this one are left alone.
            foreach (var match in matches.Select(x => x.Value).Distinct())
            {
                var sfdl = this.sfdlTokenTransformer.Process(match, appGroups);
                // The evaluator returns the text as it is; a plain replacement string would read
                // the $ in tokens as substitution syntax.
                code = Regex.Replace(code, Regex.Escape(match) + "(?![a-zA-Z0-9:_])", _ => sfdl);
            }

            return code;
        }
    }
}
