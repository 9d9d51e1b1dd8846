using System.Collections.Immutable;
using System.Globalization;
using System.Linq;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    internal sealed class SfdlTokenTransformer : ISfdlTokenTransformer
    {
        private const char Colon = ':';
        private const char Underscore = '_';

        /// <summary>
        /// Turns the last ':' or '_' into ':' when the token ends with "_&lt;appGroup&gt;"
        /// (case-insensitive). For example "$x_prog_G1" with group "G1" gives "$x_prog:G1". Tokens
        /// starting "$CAN_" are left unchanged.
        /// </summary>
        public string Process(string code, IImmutableList<string> appGroups)
        {
            if (!code.Contains(Colon) && !code.Contains(Underscore))
            {
                return code;
            }

            // trailing SFDL progs are appended with underscores to denote which
            // app group they belong to. We only want to choke off the app group
            // at the end of the token e.g. project_APP_01_01_01_01_E1_01_ProgramSfdlName

            if (appGroups.FirstOrDefault(x => code.EndsWith("_" + x, true, CultureInfo.CurrentCulture)) == null)
            {
                return code;
            }

            if (code.StartsWith("$CAN_", System.StringComparison.Ordinal))
            {
                return code;
            }

            var chars = new char[code.Length];
            bool replacementFound = false;
            for (var i = code.Length - 1; i >= 0; i--)
            {
                if (!replacementFound && (code[i] == Colon || code[i] == Underscore))
                {
                    replacementFound = true;
                    chars[i] = Colon;
                    continue;
                }

                chars[i] = code[i];
            }

            return new string(chars);
        }
    }
}
