/*
 * A read-only view of an expression: its identifier, referenced parameter identifiers, code,
 * conversion definition and mask info. The expression factories create it, and
 * IExpressionJsonSerializer serializes and deserializes it.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

public interface IExpression
{
    string Identifier { get; }

    IEnumerable<string> ParameterIdentifiers { get; }

    string Code { get; }

    IConversionDefinition ConversionDefinition { get; }

    IMaskInfo MaskInfo { get; }
}
