using System.Collections.Immutable;
using MELRONIX.DataPlatforms.Functions.Services.SECU;

namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

/// <summary>
/// Builds a SECU expression from SFDL code.
/// </summary>
internal sealed class InternalIVirtualParameterExpressionFactory(ICodePostProcessor codePostProcessor) : IInternalIVirtualParameterExpressionFactory
{
    public IExpression Create(string identifier, string code, IImmutableList<string> appGroups, IMaskInfo maskInfo, IConversionDefinition conversionDefinition = null)
    {
        // The identifier list is read from the same processed code the expression stores, so its
        // order matches the placeholders.
        code = codePostProcessor.Process(code, out var parameterIdentifiers, appGroups);
        return new Expression(identifier, parameterIdentifiers, code, conversionDefinition, maskInfo);
    }
}
