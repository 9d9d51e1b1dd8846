using System;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	/// <summary>
	/// Maps the acquisition processor's channel source kinds one-to-one onto the contract enum of
	/// the same member names.
	/// </summary>
	public static class ChannelDataSourceTypeMapper
	{
		/// <summary>
		/// Any source value without an arm here, including one added later to the processor enum,
		/// throws ArgumentOutOfRangeException rather than mapping to a default.
		/// </summary>
		public static Contracts.EngineeringConversion.Enumerations.ChannelDataSourceType Map(
			StarProcessor.Core.Enumerations.ChannelDataSourceType source) =>
			source switch
			{
				StarProcessor.Core.Enumerations.ChannelDataSourceType.MeasIODevice => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.MeasIODevice,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.MeasSynInfo => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.MeasSynInfo,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.MeasSynTimeStamp => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.MeasSynTimeStamp,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.MeasSynDataLength => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.MeasSynDataLength,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.MeasSynSigStatus => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.MeasSynSigStatus,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.MeasSynSynMarker => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.MeasSynSynMarker,
				StarProcessor.Core.Enumerations.ChannelDataSourceType.MeasSynICOMarker => Contracts.EngineeringConversion.
					Enumerations.ChannelDataSourceType.MeasSynICOMarker,
				_ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
			};
	}
}
