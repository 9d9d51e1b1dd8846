/*
 * Maps a processor conversion into one of the four specification conversion records. The flags are
 * tested in a fixed order: free formula, rational, table, then text. The first flag that is set
 * decides the record, and if none is set a BusinessException is raised.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	public class ConversionInfoMapper : IConversionInfoMapper
	{
		public IBaseConversionInfo Map(
			StarProcessor.Core.Models.Common.Conversion source)
		{
			if(source.IsFree)
			{
				var formula = source.FreeConversion.FDLIdentFormula.Expression;
				// Rewrites each $fconv_dummy occurrence into bracketed form, e.g.
				// "$fconv_dummy/10" becomes "[fconv_dummy]/10", and leaves the rest of the
				// expression untouched.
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
				// The six raw coefficients are passed in order a to f.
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
				// Table mappings are split into two parallel arrays so that index i holds a raw
				// input and its calibrated output. An empty mapping list gives two empty arrays.
				var count = source.TableConv.Mappings.Count;
				var rawValues = new double[count];
				var calibrationValues = new double[count];
				for(var index = 0; index < count; index++)
				{
					rawValues[index] = source.TableConv.Mappings[index].InValue;
					calibrationValues[index] = source.TableConv.Mappings[index].OutValue;
				}

				// The final argument is always true for table records built here.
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
				// Text entries are split the same way: numeric keys go to values and their strings
				// go to stringValues, at matching indexes.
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

			throw new BusinessException("Unknown conversion");
		}
	}
}
