/*
 * The public counterpart of the internal expression factory, with an identical signature; a
 * conversion definition that callers omit arrives as null.
 */
using System.Collections.Immutable;

namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

public interface IVirtualParameterExpressionFactory
{
    IExpression Create(string identifier, string code, IImmutableList<string> appGroups, IMaskInfo maskInfo, IConversionDefinition conversionDefinition = null);
}
