/*
 * Maps a processor conversion into the conversion library's own record types. The namespace-scoped
 * using directive makes the unqualified FormulaConversionInfo, RationalConversionInfo,
 * TableConversionInfo and TextConversionInfo names resolve to the Conversions.Public.Conversions
 * classes. Flags are checked in the order free, rational, table, text, the first one set decides
 * the result, and a conversion with none set raises BusinessException.
 */
using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;
using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	using Conversions.Public.Conversions;

	internal class ConversionsConversionInfoMapper :
		IConversionsConversionInfoMapper
	{
		public IBaseConversionInfo Map(
			StarProcessor.Core.Models.Common.Conversion source)
		{
			if(source.IsFree)
			{
				var formula = source.FreeConversion.FDLIdentFormula.Expression;
				// Each $fconv_dummy in the expression is replaced, e.g. "2*$fconv_dummy" becomes
				// "2*[fconv_dummy]".
				formula = formula.Replace("$fconv_dummy", "[fconv_dummy]");

				return new FormulaConversionInfo(
					source.Name,
					source.FreeConversion.Conv.Units,
					source.FreeConversion.Conv.Format,
					formula
				);
			}

			if(source.IsRational)
			{
				return new RationalConversionInfo(
					source.Name,
					source.RationalConv.Conv.Units,
					source.RationalConv.Conv.Format,
					source.RationalConv.Coeffs.aRaw,
					source.RationalConv.Coeffs.bRaw,
					source.RationalConv.Coeffs.cRaw,
					source.RationalConv.Coeffs.dRaw,
					source.RationalConv.Coeffs.eRaw,
					source.RationalConv.Coeffs.fRaw
				);
			}

			if(source.IsTable)
			{
				// Raw inputs and calibrated outputs are copied into parallel arrays indexed alike,
				// so entry i of each describes the same mapping. Zero mappings give empty arrays.
				var count = source.TableConv.Mappings.Count;
				var rawValues = new double[count];
				var calibrationValues = new double[count];
				for(var index = 0; index < count; index++)
				{
					rawValues[index] = source.TableConv.Mappings[index].InValue;
					calibrationValues[index] = source.TableConv.Mappings[index].OutValue;
				}

				return new TableConversionInfo(
					source.Name,
					source.TableConv.NumericConversion.Units,
					source.TableConv.NumericConversion.Format,
					rawValues,
					calibrationValues,
					true
				);
			}

			if(source.IsText)
			{
				// Keys become the numeric values and entries become the matching strings, with one
				// slot per text entry and order preserved.
				var count = source.TextConversion.TextConversions.Count;
				var values = new double[count];
				var stringValues = new string[count];
				for(var index = 0; index < count; index++)
				{
					values[index] = source.TextConversion.TextConversions[index].Key;
					stringValues[index] = source.TextConversion.TextConversions[index].Value;
				}

				return new TextConversionInfo(
					source.Name,
					source.TextConversion.Units,
					source.TextConversion.Format,
					values, stringValues,
					source.TextConversion.DefaultValue
				);
			}

			// Reached only when none of the four kind flags is set.
			throw new BusinessException("Unknown conversion");
		}
	}
}
