/*
 * Immutable record with value equality pairing a conversion definition with an expression stored
 * as JSON text.
 */
using MELRONIX.DataPlatforms.Functions.Services.SECU;
using System;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	internal record VirtualParameterExpressionInfo(
		IConversionDefinition ConversionDefinition,
		String ExpressionJson
		);
}
