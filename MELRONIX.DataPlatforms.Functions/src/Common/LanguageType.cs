/*
 * Four language kinds, passed alongside code to IFdlConverter.Convert and
 * IVirtualParameterContextService.Create.
 */
namespace MELRONIX.DataPlatforms.Functions.Common;

public enum LanguageType
{
    Sfdl,
    FdlSharp,
    FdlSharpScript,
    CSharp
}
