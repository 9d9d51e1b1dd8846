using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    internal class SourceIdentifierTransformer : ISourceIdentifierTransformer
    {
        private const char Dollar = '$';
        private const string Pattern = @"\$([a-zA-Z0-9:_]*)(?=[ ;\r\n^=|%!?*{}&~+-/()\[\]>><<])";
        private const string PdaTokenReplacementValue = "dataValues[{0}]";

        private readonly IFixedValueSourceIdentifier fixedValueSourceIdentifier;

        public SourceIdentifierTransformer(IFixedValueSourceIdentifier fixedValueSourceIdentifier)
        {
            this.fixedValueSourceIdentifier = fixedValueSourceIdentifier;
        }

        /// <summary>
        /// Maps each distinct $token to dataValues[n], with n following the order of
        /// sourceIdentifiers. The code is returned unchanged; the mapping is applied by the caller
        /// after the other transformers run.
        /// </summary>
        public string Process(string code, out IList<string> sourceIdentifiers, out IDictionary<string, string> replacementTokens)
        {
            sourceIdentifiers = new List<string>();
            replacementTokens = new Dictionary<string, string>();

            var matches = Regex.Matches(code, Pattern);
            var arrayIndex = 0;
            if (matches.Count > 0)
            {
                // Make sure we capture the full token name and not just part of it. Example:
                // CSE1_A_TEST1_F25_USP01VLT1:CV57.F_CV
                // CSE1_A_TEST1_F25_USP01VLT1:CV57.F_CV.LastPV
                // The first can be found as a replacement of the second therefore we need to specify
                // a correct order when performing the string replacement operation otherwise we get this:
                // CSE1_A_TEST1_F25_USP01VLT1:CV57.F_CV[0].LastPV
                foreach (string match in matches.Select(x => x.Value).Distinct().OrderByDescending(s => s.Length))
                {
                    if (!replacementTokens.ContainsKey(match))
                    {
                        // Indices are assigned longest-first, so slot 0 is the longest token name,
                        // not the first one in the text.
                        replacementTokens[match] = string.Format(PdaTokenReplacementValue, arrayIndex++);
                        // Source identifiers are stored without the $ sign, and every $ inside the
                        // match is removed.
                        sourceIdentifiers.Add(match.Replace(Dollar.ToString(CultureInfo.InvariantCulture), String.Empty));
                    }
                }
            }
            else
            {
                // Anything that has no tokens will be a fixed value eg. return 1 or return TRUE or return FALSE
                // For these we simply supply a mock source id
                var sourceId = this.fixedValueSourceIdentifier.Identify(code);
                sourceIdentifiers.Add(sourceId);
            }

            return code;
        }
    }
}
