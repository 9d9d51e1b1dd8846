/*
 * Turns raw function code into C# text by its language type: SFDL goes through the injected SFDL
 * converter, C# and FdlSharpScript come back unchanged.
 */
using System;
using MELRONIX.DataPlatforms.Functions.Common;
using MELRONIX.DataPlatforms.Functions.Internal.Infrastructure;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion
{
    internal class FdlConverter : IFdlConverter
    {
        private readonly ISfdlCSharpConverter sfdlCSharpConverter;

        public FdlConverter(ISfdlCSharpConverter sfdlCSharpConverter)
        {
            this.sfdlCSharpConverter = sfdlCSharpConverter;
        }

        public string Convert(LanguageType langType, string rawCode)
        {
            Guard.IsNullOrEmpty(rawCode, nameof(rawCode));
            // Any other language type, including an undefined enum value, throws
            // ArgumentOutOfRangeException.
            switch (langType)
            {
                case LanguageType.Sfdl:
                    // Only the converted code is returned, not the rest of the converter's result.
                    return this.sfdlCSharpConverter.Convert(rawCode).Code;
                case LanguageType.CSharp:
                case LanguageType.FdlSharpScript:
                    return rawCode;
                default:
                    throw new ArgumentOutOfRangeException(nameof(langType), langType, null);
            }
        }
    }
}
