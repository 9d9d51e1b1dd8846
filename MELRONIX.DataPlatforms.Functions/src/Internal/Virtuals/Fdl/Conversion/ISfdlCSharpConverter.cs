/*
 * Converts a code string into an FdlConversionResult; bound to SfdlCSharpConverter in Bootstrap.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion;

internal interface ISfdlCSharpConverter
{
    FdlConversionResult Convert(string fdlCode);
}
