using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    internal class SanitiseReturnTransformer : ISanitiseReturnTransformer
    {
        private const string Return = "return";

        /// <summary>
        /// Strips every standalone "return" word in the code, leaving tokens and names that contain it intact, then puts
        /// a single one at the front.
        /// </summary>
        public string Process(string code)
        {
            code = Regex.Replace(code, @"(?<![\w$:])" + Return + @"(?![\w:])", string.Empty);
            code = code.TrimStart();

            return Return + " " + code;
        }
    }
}
