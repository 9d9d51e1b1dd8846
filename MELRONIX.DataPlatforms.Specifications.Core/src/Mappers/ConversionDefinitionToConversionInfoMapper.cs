/*
 * Turns a SECU conversion definition into a specification conversion record, choosing the record
 * kind from both the definition's type string and the runtime class of its conversion payload.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	internal class ConversionDefinitionToConversionInfoMapper :
		IConversionDefinitionToConversionInfoMapper
	{
		/// <summary>
		/// An arm matches only when the type string (Formula, Rational, Table or Text, compared
		/// case-sensitively) and the payload class both agree. A Table string with a formula
		/// payload, or any other string, falls through to BusinessException. In formulas every
		/// $fconv_dummy becomes [fconv_dummy], e.g. "$fconv_dummy*2" becomes "[fconv_dummy]*2".
		/// Rational coefficients A to F pass through in order, and table records are built with the
		/// final flag set to true.
		/// </summary>
		public IBaseConversionInfo Map(
			Functions.Services.SECU.IConversionDefinition definition) =>
			definition.Type switch
			{
				"Formula" when definition.Conversion is Conversions.Public.Conversions.FormulaConversionInfo formulaConversionInfo
				=> new FormulaConversionInfo(
					formulaConversionInfo.Name,
					formulaConversionInfo.Units,
					formulaConversionInfo.FormatString,
					formulaConversionInfo.Formula.Replace("$fconv_dummy", "[fconv_dummy]")),
				"Rational" when definition.Conversion is Conversions.Public.Conversions.RationalConversionInfo rationalConversionInfo
				=> new RationalConversionInfo(
					rationalConversionInfo.Name,
					rationalConversionInfo.Units,
					rationalConversionInfo.FormatString,
					rationalConversionInfo.CoeffA,
					rationalConversionInfo.CoeffB,
					rationalConversionInfo.CoeffC,
					rationalConversionInfo.CoeffD,
					rationalConversionInfo.CoeffE,
					rationalConversionInfo.CoeffF
				),
				"Table" when definition.Conversion is Conversions.Public.Conversions.TableConversionInfo tableConversionInfo
				=> new TableConversionInfo(
					tableConversionInfo.Name,
					tableConversionInfo.Units,
					tableConversionInfo.FormatString,
					tableConversionInfo.RawValues,
					tableConversionInfo.CalibrationValues,
					true
				),
				"Text" when definition.Conversion is Conversions.Public.Conversions.TextConversionInfo textConversionInfo
				=> new TextConversionInfo(
					textConversionInfo.Name,
					textConversionInfo.Units,
					textConversionInfo.FormatString,
					textConversionInfo.Values,
					textConversionInfo.StringValues,
					textConversionInfo.DefaultValue
				),
				_ => throw new BusinessException("Unknown conversion")
			};
	}
}
