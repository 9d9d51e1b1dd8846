namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    internal class SanitiseReturnTransformer : ISanitiseReturnTransformer
    {
        private const string Return = "return";

        /// <summary>
        /// Strips every "return" substring anywhere in the code, including inside names, then puts
        /// a single one at the front.
        /// </summary>
        public string Process(string code)
        {
            code = code.Replace(Return, string.Empty);
            code = code.TrimStart();

            return Return + " " + code;
        }
    }
}
