/*
 * Converts one processor ECU channel into the contract channel, keeping its Guid, key and interval
 * and translating its source type, byte order and data type through the sibling enumeration
 * mappers.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	internal static class ChannelInfoMapper
	{
		public static Contracts.EngineeringConversion.ChannelInfo Map(
			StarProcessor.Ecu.Models.ChannelInfo info) =>
			new Contracts.EngineeringConversion.ChannelInfo(info.Guid, info.ParameterChannelKey,
				ChannelDataSourceTypeMapper.Map(info.DataSource),
				ByteOrderMapper.Map(info.ByteOrder),
				DataTypeMapper.Map(info.DataType),
				info.Interval);
	}
}
