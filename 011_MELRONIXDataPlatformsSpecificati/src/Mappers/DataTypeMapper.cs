using System;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
	/// <summary>
	/// Maps each processor data type to the contract member of the same name; any other value
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public static class DataTypeMapper
	{
		public static DataType Map(
			StarProcessor.Core.Enumerations.DataType source) =>
			source switch
			{
				StarProcessor.Core.Enumerations.DataType.Signed => DataType.Signed,
				StarProcessor.Core.Enumerations.DataType.Unsigned => DataType.Unsigned,
				StarProcessor.Core.Enumerations.DataType.Float => DataType.Float,
				StarProcessor.Core.Enumerations.DataType.Double => DataType.Double,
				StarProcessor.Core.Enumerations.DataType.SignedInt64 => DataType.SignedInt64,
				StarProcessor.Core.Enumerations.DataType.UnsignedInt64 => DataType.UnsignedInt64,
				StarProcessor.Core.Enumerations.DataType.TimingDataStructure => DataType.TimingDataStructure,
				StarProcessor.Core.Enumerations.DataType.TimingMapStructure => DataType.TimingMapStructure,
				StarProcessor.Core.Enumerations.DataType.SignedInt8 => DataType.SignedInt8,
				_ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
			};
	}
}
