/*
 * Assembles a ParameterCalcInfo from a parameter description plus the configuration id, table id
 * and group lookup carried by ParameterCalcInfoMapSource. Rate facts come from
 * ChannelCalcInfoFactory, error definitions come only from PgvParameterInfo sources, and group
 * names are looked up by parameter identifier. Missing optional inputs become empty collections,
 * so the result holds no null lists.
 */
using System.Collections.Generic;
using System.Linq;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	public class ParameterCalcInfoMapper : IParameterCalcInfoMapper
	{
		public ParameterCalcInfo Map(ParameterCalcInfoMapSource source)
		{
			IReadOnlyList<ErrorDefinitionsInfo> errorDefinitionsInfos = null;
			// Only PgvParameterInfo carries error definitions. For any other parameter kind the
			// list stays null here and is replaced by an empty list in the constructor call.
			if(source.ParameterInfo is PgvParameterInfo measChanInfo)
			{
				errorDefinitionsInfos = measChanInfo.ErrorDefinitions.ToList();
			}

			// The frequencies and the row-data and synchro flags all come from this one factory
			// result for the same parameter.
			var channelCalcInfo = ChannelCalcInfoFactory.Create(source.ParameterInfo);
			var frequencies = channelCalcInfo.Frequencies;
			var includesRowData = channelCalcInfo.IncludesRowData;
			var includesSynchroData = channelCalcInfo.IncludesSynchroData;
			// A null lookup, or a parameter absent from it, yields no groups instead of failing,
			// e.g. identifier "P1" with no entry gives an empty group array.
			if(source.ParamsToGroups == null
				|| !source.ParamsToGroups.TryGetValue(
					source.ParameterInfo.Identifier,
					out var groups))
			{
				groups = new List<string>();
			}

			// Frequencies and groups are copied into arrays here, so later changes to the source
			// lists do not alter the result.
			return new ParameterCalcInfo(
				source.CfgConfigId,
				source.ParameterInfo.AppId,
				source.ParameterInfo.VersionId,
				source.ParameterInfo.AppName,
				source.ParameterInfo.ControllerId,
				source.ParameterInfo.Address,
				source.ParameterInfo.Identifier,
				source.ParameterInfo.BitShift,
				source.ParameterInfo.BitMask,
				source.ParameterInfo.HighByte,
				source.ParameterInfo.ByteOrder,
				source.ParameterInfo.DataType,
				source.ParameterInfo.ConversionFunctionName,
				source.ParameterInfo.DisplayValueOffset,
				source.TableId,
				errorDefinitionsInfos ?? new List<ErrorDefinitionsInfo>(),
				source.ParameterInfo.Conversion,
				source.ParameterInfo.Description,
				source.ParameterInfo.FormatOverride,
				frequencies.ToArray(),
				groups.ToArray(),
				source.ParameterInfo.Name,
				source.ParameterInfo.Units,
				source.ParameterInfo.MinValue,
				source.ParameterInfo.MaxValue,
				source.ParameterInfo.WarningMinValue,
				source.ParameterInfo.WarningMaxValue,
				includesRowData,
				includesSynchroData);
		}
	}
	/// <summary>
	/// Bundles the inputs of one Map call; its fields are readonly and set only by the constructor.
	/// </summary>
	public class ParameterCalcInfoMapSource
	{
		public readonly decimal CfgConfigId;
		public readonly BaseParameterInfo ParameterInfo;
		public readonly ushort? TableId;
		/// <summary>
		/// May be null. It maps a parameter identifier to the names of the groups that parameter
		/// belongs to.
		/// </summary>
		public readonly IReadOnlyDictionary<string, IList<string>> ParamsToGroups;

		public ParameterCalcInfoMapSource(
			decimal cfgConfigId,
			BaseParameterInfo parameterInfo,
			ushort? tableId,
			IReadOnlyDictionary<string, IList<string>> paramsToGroups)
		{
			CfgConfigId = cfgConfigId;
			ParameterInfo = parameterInfo;
			TableId = tableId;
			ParamsToGroups = paramsToGroups;
		}
	}
}
