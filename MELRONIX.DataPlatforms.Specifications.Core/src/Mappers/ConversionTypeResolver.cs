/*
 * Names a processor conversion's kind by checking the flags in the order free, table, rational,
 * text, and returns "Unknown" when none is set.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	internal sealed class ConversionTypeResolver : IConversionTypeResolver
	{
		public string Resolve(
			StarProcessor.Core.Models.Common.Conversion source
		) =>
			source.IsFree
				? "Formula"
				: (source.IsTable ? "Table" : (source.IsRational ? "Rational" : (source.IsText ? "Text" : "Unknown")));
	}
}
