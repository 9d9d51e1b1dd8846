/*
 * Decides whether a parsed PGV header satisfies a lookup request, rejecting at the first mismatch.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	internal class PgvFindValidator : IPgvFindValidator
	{
		public bool Validate(PgvHeaderInfo pgvHeaderInfo, PgvFindingOption pgvFindingOption)
		{
			// Version and application ids must both match exactly before code ids are considered.
			if (pgvFindingOption.VersionId != pgvHeaderInfo.VersionId || pgvFindingOption.AppId != pgvHeaderInfo.AppId)
			{
				return false;
			}

			// Without requested code ids, the two id matches are enough.
			if (!pgvFindingOption.HasCodeIds)
			{
				return true;
			}

			// Each requested controller key must exist in the header with all five fields equal.
			// Header entries that were not requested are ignored, so an empty request map passes.
			foreach (KeyValuePair<string, ControllerCodeIdInfo> controllerCodeIdInfoKvp in pgvFindingOption.ControllerCodeIdMap)
			{
				bool hasControllerCodeIdInfo = pgvHeaderInfo.CodeIdMaps.TryGetValue(controllerCodeIdInfoKvp.Key, out ControllerCodeIdInfo? controllerCodeIdInfo);
				bool isEqual = controllerCodeIdInfo is not null &&
					controllerCodeIdInfo.MinSec == controllerCodeIdInfoKvp.Value.MinSec &&
					controllerCodeIdInfo.DayHour == controllerCodeIdInfoKvp.Value.DayHour &&
					controllerCodeIdInfo.YearMonth == controllerCodeIdInfoKvp.Value.YearMonth &&
					controllerCodeIdInfo.RevisionHigh == controllerCodeIdInfoKvp.Value.RevisionHigh &&
					controllerCodeIdInfo.RevisionLow == controllerCodeIdInfoKvp.Value.RevisionLow;

				if (!hasControllerCodeIdInfo || !isEqual)
				{
					return false;
				}
			}

			return true;
		}
	}
}
