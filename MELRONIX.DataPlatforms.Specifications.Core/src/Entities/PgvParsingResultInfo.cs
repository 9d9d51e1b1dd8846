/*
 * Holds the results of parsing one PGV, keeping the passed collections by reference rather than
 * copying them.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	[ExcludeFromCodeCoverage]
	public class PgvParsingResultInfo
	{
		public readonly IReadOnlyList<ControllerRowDataInfo> ControllerRowDataInfos;
		public readonly IReadOnlyList<ErrorDefinitionsInfo> ErrorDefinitionInfos;
		public readonly IReadOnlyList<EventDescriptionInfo> EventDescriptionInfos;
		/// <summary>
		/// The only mutable collection here, keyed by string.
		/// </summary>
		public readonly IDictionary<string, ParamGroup> ParameterGroupInfos;
		public readonly PgvHeaderInfo PgvHeaderInfo;
		public readonly string AppName;
		public readonly ushort VersionId;
		public readonly IReadOnlyList<PgvParameterInfo> PgvParameterInfos;

		public PgvParsingResultInfo(
			PgvHeaderInfo pgvHeaderInfo,
			IReadOnlyList<ControllerRowDataInfo> controllerRowDataInfos,
			IReadOnlyList<PgvParameterInfo> pgvParameterInfos,
			IReadOnlyList<EventDescriptionInfo> eventDescriptionInfos,
			IReadOnlyList<ErrorDefinitionsInfo> errorDefinitionInfos,
			IDictionary<string, ParamGroup> paramGroupInfos)
		{
			AppName = pgvHeaderInfo.AppName;
			// AppName and VersionId mirror the header's values as read at construction, for direct
			// access without going through PgvHeaderInfo.
			VersionId = pgvHeaderInfo.VersionId;
			PgvHeaderInfo = pgvHeaderInfo;
			ControllerRowDataInfos = controllerRowDataInfos;
			PgvParameterInfos = pgvParameterInfos;
			EventDescriptionInfos = eventDescriptionInfos;
			ErrorDefinitionInfos = errorDefinitionInfos;
			ParameterGroupInfos = paramGroupInfos;
		}
	}
}
