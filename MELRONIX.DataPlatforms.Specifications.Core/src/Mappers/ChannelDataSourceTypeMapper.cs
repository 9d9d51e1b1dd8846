/*
 * Translates the processor's channel data source enumeration into the engineering conversion
 * contract's enumeration, pairing members that share a name.
 */
using System;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	public static class ChannelDataSourceTypeMapper
	{
		/// <summary>
		/// Each of the seven handled processor members, from Periodic to CanData, maps to the
		/// contract member with the same name. Any other value, such as an integer cast to the
		/// enum, throws ArgumentOutOfRangeException with the value attached. A processor member
		/// without an arm here therefore fails only at run time, when ChannelInfoMapper converts a
		/// channel that uses it.
		/// </summary>
		public static Contracts.EngineeringConversion.Enumerations.ChannelDataSourceType Map(
			StarProcessor.Core.Enumerations.ChannelDataSourceType source) =>
			source switch
			{
				StarProcessor.Core.Enumerations.ChannelDataSourceType.Periodic => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.Periodic,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.RowData => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.RowData,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.Synchro => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.Synchro,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.SubSampledPeriodic => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.SubSampledPeriodic,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.EventData => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.EventData,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.ScalarData => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.ScalarData,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.CanData => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.CanData,
				_ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
			};
	}
}
