/*
 * Translates the processor's data type enumeration into the engineering conversion contract's data
 * type, pairing members that share a name.
 */
using System;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	public static class DataTypeMapper
	{
		/// <summary>
		/// Nine members are handled, from the 8-bit integers through Double64Bit. Any other value
		/// throws ArgumentOutOfRangeException with the value attached. Channel creation in
		/// ChannelInfoFactory and ChannelInfoMapper calls this, so a parameter with an unhandled
		/// type aborts building its channels.
		/// </summary>
		public static DataType Map(
			StarProcessor.Core.Enumerations.DataType source) =>
			source switch
			{
				StarProcessor.Core.Enumerations.DataType.Unsigned8Bit => DataType.Unsigned8Bit,
				StarProcessor.Core.Enumerations.DataType.Signed8Bit => DataType.Signed8Bit,
				StarProcessor.Core.Enumerations.DataType.Unsigned16Bit => DataType.Unsigned16Bit,
				StarProcessor.Core.Enumerations.DataType.Signed16Bit => DataType.Signed16Bit,
				StarProcessor.Core.Enumerations.DataType.Unsigned32Bit => DataType.Unsigned32Bit,
				StarProcessor.Core.Enumerations.DataType.Signed32Bit => DataType.Signed32Bit,
				StarProcessor.Core.Enumerations.DataType.FloatingPoint32Bit => DataType.FloatingPoint32Bit,
				StarProcessor.Core.Enumerations.DataType.TripleFloatingPoint32Bit => DataType.TripleFloatingPoint32Bit,
				StarProcessor.Core.Enumerations.DataType.Double64Bit => DataType.Double64Bit,
				_ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
			};
	}
}
