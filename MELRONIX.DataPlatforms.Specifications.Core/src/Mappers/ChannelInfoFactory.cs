/*
 * Builds the contract channel descriptions for one ECU parameter. It composes the parameter's
 * 32-bit identifier and reads its controller, then takes either a single CAN channel or the
 * processor's channels stored under that pair. After that it appends synchro channels for the
 * distinct frequency-type and edge-type rates of the matching configuration parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	internal static class ChannelInfoFactory
	{
		/// <summary>
		/// Nanoseconds in one second. Dividing it by a rate gives the synchro sample interval, e.g.
		/// a rate of 100 gives 10000000.
		/// </summary>
		private const ulong NanosecPerSeconds = 1000000000ul;

		public static IReadOnlyList<ChannelInfo> Create(
			EcuParam ecuParam,
			IDictionary<(uint identifier, byte controllerId), ParameterInfo> cfgParameterList,
			Dictionary<(uint Ident, byte ControllerId), List<StarProcessor.Ecu.Models.ChannelInfo>> pgvChannelInfos = null)
		{
			List<ChannelInfo> channelInfos = new List<ChannelInfo>();
			// The high word is shifted into the upper 16 bits and joined with the low word, e.g.
			// high 0x0001 and low 0x0002 give 0x00010002 (65538).
			uint ident = (uint)ecuParam.MeasParam.IfDataBlobKpTagSm.IdentHIWORD << 16 | ecuParam.MeasParam.IfDataBlobKpTagSm.IdentLOWORD;
			byte controllerId = ecuParam.MeasParam.IfDataBlobKpTagSm.ControllerId;
			Contracts.Specification.Entities.ByteOrder byteOrder = ByteOrderMapper.Map(ecuParam.MeasParam.Param.ByteOrder);
			Contracts.EngineeringConversion.Enumerations.DataType dataType = DataTypeMapper.Map(ecuParam.MeasParam.Param.DataType);
			// Without processor channel infos (a CAN parameter) a single CAN data channel keyed by
			// the decimal identifier is made, with interval zero.
			if(pgvChannelInfos == null)
			{
				channelInfos.Add(
					new ChannelInfo(
						Guid.NewGuid(),
						ident.ToString(),
						Contracts.EngineeringConversion.Enumerations.ChannelDataSourceType.CanData,
						byteOrder,
						dataType,
						0L));
			}
			else
			{
				// The dictionary indexer throws KeyNotFoundException when no processor channels
				// exist for this identifier and controller pair.
				var sourceChannelInfos = pgvChannelInfos[(ident, controllerId)];
				channelInfos.AddRange(
					sourceChannelInfos.Select(ChannelInfoMapper.Map));
			}
			// Without a configuration entry only the base channels are returned, and no synchro
			// channels are added.
			if(!cfgParameterList.TryGetValue((ident, controllerId), out var cfgParameter))
			{
				return channelInfos;
			}
			// The first channel's key is reused by every synchro channel, so an empty processor
			// list for this key makes this index throw.
			var channelInfo = channelInfos[0];
			// Only non-null rates with a positive frequency of the Frequency type qualify.
			// DistinctBy keeps the first rate per frequency, so two 50 Hz entries yield one
			// channel with interval 20000000.
			channelInfos.AddRange(cfgParameter.ChannelRates
				.Where(channelRate =>
					channelRate != null
					&& channelRate is { Frequency: > 0, FrequencyType: StarProcessor.Core.Enumerations.FrequencyType.Frequency })
				.DistinctBy(x => x.Frequency)
				.Select(channelRate => new ChannelInfo(
					Guid.NewGuid(),
					channelInfo.ParameterChannelKey,
					Contracts.EngineeringConversion.Enumerations.ChannelDataSourceType.Synchro,
					byteOrder,
					dataType,
					NanosecPerSeconds / channelRate.Frequency)));
			// On-new (Edge) rate entries get no frequency check and always carry interval zero.
			channelInfos.AddRange(cfgParameter.ChannelRates
				.Where(channelRate =>
					channelRate != null
					&& channelRate is { FrequencyType: StarProcessor.Core.Enumerations.FrequencyType.Edge })
				.DistinctBy(x => x.Frequency)
				.Select(channelRate => new ChannelInfo(
					Guid.NewGuid(),
					channelInfo.ParameterChannelKey,
					Contracts.EngineeringConversion.Enumerations.ChannelDataSourceType.Synchro,
					byteOrder,
					dataType,
					0L)));
			return channelInfos;
		}
	}
}
