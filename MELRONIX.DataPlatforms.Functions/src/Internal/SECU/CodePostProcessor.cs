using System.Collections.Immutable;
using System.Text.RegularExpressions;
using MELRONIX.DataPlatforms.Functions.Common;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

/// <summary>
/// Turns SFDL into the C# expression of a SECU expression, its parameters written as
/// placeholders, and lists the parameters in the order they first appear.
/// </summary>
internal sealed class CodePostProcessor(
    IFdlConverter fdlConverter,
    IParameterTokenTransformer parameterTokenTransformer,
    IBitwiseTokenTransformer bitwiseTokenTransformer,
    IMathFunctionsTokenTransformer mathFunctionsTokenTransformer,
    IParameterTransformer parameterTransformer) : ICodePostProcessor
{
    public string Process(string code, out IList<string> identifiers, IImmutableList<string> appGroups)
    {
        code = fdlConverter.Convert(LanguageType.Sfdl, code);
        code = parameterTokenTransformer.Process(code, appGroups);
        code = bitwiseTokenTransformer.Process(code);
        code = mathFunctionsTokenTransformer.Process(code);
        code = parameterTransformer.Process(code).Trim();

        identifiers = Regex.Matches(code, ParameterTransformer.PlaceholderPattern)
            .Select(match => match.Groups[1].Value)
            .Distinct()
            .ToList();
        return code;
    }
}
