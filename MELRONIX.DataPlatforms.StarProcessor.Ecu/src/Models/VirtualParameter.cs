/*
 * Extends Parameter with a function code string and the LanguageType it is written in. Every other
 * value goes straight to the Parameter constructor.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.StarProcessor.Ecu.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{

    public class VirtualParameter : Parameter
    {
        /// <summary>
        /// The base receives an empty string and 0 for two arguments this constructor does not
        /// expose, and the conversion name is passed after the two masks.
        /// </summary>
        public VirtualParameter(string identifier, string name, string description, double maximumValue, double minimumValue, int warningMaximumValue, int warningMinimumValue, double offset, string conversionFunctionName,
            uint bitMask, uint errorMask, string functionCode, LanguageType language, string appName, List<string> groupIdentifiers, string formatOverride, string unit)
            : base(identifier, name, description, maximumValue, minimumValue, warningMaximumValue, warningMinimumValue, offset, bitMask, errorMask, conversionFunctionName, groupIdentifiers, string.Empty, appName, formatOverride, 0, unit)
        {
            FunctionCode = functionCode;
            Language = language;
        }

        public string FunctionCode { get; }

        public LanguageType Language { get; }
    }
}
