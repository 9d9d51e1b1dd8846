/*
 * Immutable holder that groups a row's byte order, data type, offset, data bit mask, bit shift,
 * raw sample words and base conversion info, so they travel together as one object. Every field is
 * readonly and assigned only in the constructor, and the referenced objects are stored as given
 * rather than copied.
 */
using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Entities
{
    [ExcludeFromCodeCoverage]
    internal sealed class BinaryRowDataInfo
    {
        public readonly ByteOrder ByteOrder;
        public readonly DataType DataType;
        public readonly double Offset;
        public readonly uint DataBitMask;
        public readonly short BitShift;
        public readonly RowSampleWords Data;
        public readonly IBaseConversionInfo BaseConversion;

        public BinaryRowDataInfo(ByteOrder byteOrder, DataType dataType, double offset, 
            uint dataBitMask, short bitShift, RowSampleWords data, IBaseConversionInfo baseConversion)
        {
            this.ByteOrder = byteOrder;
            this.DataType = dataType;
            this.Offset = offset;
            this.DataBitMask = dataBitMask;
            this.BitShift = bitShift;
            this.Data = data;
            this.BaseConversion = baseConversion;
        }
    }
}
