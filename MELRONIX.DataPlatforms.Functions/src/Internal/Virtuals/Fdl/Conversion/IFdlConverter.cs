/*
 * Turns raw code into a string, with a LanguageType passed alongside it.
 */
using MELRONIX.DataPlatforms.Functions.Common;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion;

internal interface IFdlConverter
{
    string Convert(LanguageType langType, string rawCode);
}
