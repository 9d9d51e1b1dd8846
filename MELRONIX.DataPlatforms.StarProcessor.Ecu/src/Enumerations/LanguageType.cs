/*
 * Identifies the language a VirtualParameter's FunctionCode is written in; each value is fixed
 * explicitly.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Enumerations;

public enum LanguageType
{
    Sfdl = 0,
    FdlSharp = 1,
    FdlSharpScript = 2,
    CSharp = 3
}
