using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

/// <summary>
/// Turns the code of a SECU expression into the compilable virtual parameter template.
/// </summary>
internal sealed class InternalExpressionCodeGenerator(
    IToCSharpParameterTransformer toCSharpParameterTransformer,
    ISanitiseReturnTransformer sanitiseReturnTransformer,
    ISanitiseSemicolonTransformer sanitiseSemicolonTransformer,
    IBoilerPlateTransformer boilerPlateTransformer) : IInternalExpressionCodeGenerator
{
    public string Generate(string code)
    {
        // Expects the placeholder form from CodePostProcessor. The placeholders become
        // dataValues[n] here, before the return, semicolon and boilerplate steps work on the text.
        code = toCSharpParameterTransformer.Process(code);
        code = sanitiseReturnTransformer.Process(code);
        code = sanitiseSemicolonTransformer.Process(code);
        return boilerPlateTransformer.Process(code);
    }
}
