/*
 * Builds an IExpression from an identifier, code, app groups and mask info; an omitted conversion
 * definition arrives as null. It has the same signature as IVirtualParameterExpressionFactory.
 */
using System.Collections.Immutable;
using MELRONIX.DataPlatforms.Functions.Services.SECU;

namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

internal interface IInternalIVirtualParameterExpressionFactory
{
    IExpression Create(string identifier, string code, IImmutableList<string> appGroups, IMaskInfo maskInfo, IConversionDefinition conversionDefinition = null);
}
