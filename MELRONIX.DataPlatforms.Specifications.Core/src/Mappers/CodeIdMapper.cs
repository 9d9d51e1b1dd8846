/*
 * Copies a processor controller code identifier into the specification contract's record, passing
 * DayHour, MinSec, RevisionHigh, RevisionLow and YearMonth unchanged in that order.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	internal class CodeIdMapper : ICodeIdMapper
	{
		public Contracts.Specification.Entities.ControllerCodeIdInfo Map(
			StarProcessor.Core.Models.Common.ControllerCodeId source
		) => new Contracts.Specification.Entities.ControllerCodeIdInfo(
			source.DayHour,
			source.MinSec,
			source.RevisionHigh,
			source.RevisionLow,
			source.YearMonth
		);
	}
}
