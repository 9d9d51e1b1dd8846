/*
 * Gives how many 16-bit words one sample of a data type occupies: one for 8- and 16-bit integers,
 * and two for 32-bit integers and 32-bit floats. Any other type throws a BusinessException, so a
 * caller cannot go on with a width it cannot size.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions
{
    internal static class DataTypeExtensions
    {
        public static byte GetSampleSizeInWords(this DataType dataType)
        {
            return dataType switch
            {
                DataType.Unsigned8Bit => 1,
                DataType.Signed8Bit => 1,
                DataType.Unsigned16Bit => 1,
                DataType.Signed16Bit => 1,
                DataType.Unsigned32Bit => 2,
                DataType.Signed32Bit => 2,
                DataType.FloatingPoint32Bit => 2,
                _ => throw new BusinessException("Unsupported data type"),
            };
        }
    }
}
