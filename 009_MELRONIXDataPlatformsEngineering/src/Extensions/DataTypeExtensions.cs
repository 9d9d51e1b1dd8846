using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions
{
    internal static class DataTypeExtensions
    {
        /// <summary>
        /// Returns the number of 16-bit words per sample; types with no size mapping throw.
        /// </summary>
        public static byte GetSampleSizeInWords(this DataType dataType)
        {
            return dataType switch
            {
                DataType.unsignedInteger => 1,
                DataType.signedInteger => 1,
                DataType.unsignedShort => 1,
                DataType.signedShort => 1,
                DataType.unsignedDouble => 2,
                DataType.signedDouble => 2,
                DataType.floatingPoint => 2,
                DataType.normalizeFixedPoint => throw new BusinessException("Unsupported data type"),
                DataType.SignedDoubleWordWithErrorFlagFixedPointShiftConversion => throw new BusinessException(
                    "Unsupported data type"),
                _ => throw new BusinessException("Unsupported data type"),
            };
        }
    }
}
