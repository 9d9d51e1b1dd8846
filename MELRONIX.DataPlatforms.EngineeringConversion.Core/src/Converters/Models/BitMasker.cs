/*
 * Turns raw sample bytes into a double by building an unsigned integer in the configured byte
 * order, shifting it, masking it, then casting it to the sample's signed or unsigned width. The
 * constructor fixes the mask, byte order and shift once, so one instance decodes every value that
 * shares those settings. A negative shift count means shift left by its magnitude, and a positive
 * one means shift right. Floating-point types skip the shift and the mask and are read with
 * BitConverter, which uses the machine's byte order rather than the configured one. MaskDouble
 * applies the same mask to values that are already doubles.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;
using System;
using System.Runtime.CompilerServices;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters.Models
{
    /// <summary>
    /// Merges an uint mask with int bit shifts
    /// Negative bit shifts will lead to bit shifting to the left
    /// While positive bit shifts will cause the bits to shift to the right.
    /// </summary>
    public class BitMasker
    {
        private readonly uint mask;
        private readonly int bitsToShift;
        private readonly ByteOrder byteOrder;
        /// <summary>
        /// False when the mask is all ones or zero, and MaskDouble then returns its input
        /// untouched; ConvertToDouble ignores this flag and always masks integers.
        /// </summary>
        private readonly bool shouldMaskDoubles;
        private readonly ShiftDirection shiftDirection;

        public BitMasker(uint mask, ByteOrder byteOrder, short bitsToShift)
        {
            this.mask = mask;
            this.byteOrder = byteOrder;
            // Only the magnitude is stored and the sign moves into shiftDirection, so -3 becomes a
            // left shift of 3 and 3 a right shift of 3.
            this.bitsToShift = bitsToShift < 0 ? -1 * bitsToShift : bitsToShift;
            this.shiftDirection = bitsToShift < 0 ? ShiftDirection.Left : ShiftDirection.Right;

            if (this.mask.Equals(UInt32.MaxValue) || this.mask.Equals(0u))
            {
                this.shouldMaskDoubles = false;
            }
            else
            {
                this.shouldMaskDoubles = true;
            }
        }

        /// <summary>
        /// Integer types run read, then shift, then mask, then a cast to their width, so the sign
        /// bit of the masked value decides the sign. Example: Signed16Bit bytes that give 0xFFFE,
        /// with no shift and mask 0xFFFF, yield (short)0xFFFE = -2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double ConvertToDouble(DataType dataType, byte[] rawData, int dataOffset)
        {
            switch (dataType)
            {
                case DataType.Unsigned16Bit:
                    {
                        // The mask applies after the shift, so mask bits refer to positions in the
                        // shifted value, not in the raw bytes.
                        uint maskedRawData = ConvertToUInt32(rawData, dataOffset, 2);
                        maskedRawData = ShiftBits(maskedRawData);
                        maskedRawData = maskedRawData & this.mask;
                        return (double)maskedRawData;
                    }
                case DataType.Signed16Bit:
                    {
                        uint maskedRawData = ConvertToUInt32(rawData, dataOffset, 2);
                        maskedRawData = ShiftBits(maskedRawData);
                        maskedRawData = maskedRawData & this.mask;
                        return (double)(short)maskedRawData;
                    }
                case DataType.Signed32Bit:
                    {
                        uint maskedRawData = ConvertToUInt32(rawData, dataOffset, 4);
                        maskedRawData = ShiftBits(maskedRawData);
                        maskedRawData = maskedRawData & this.mask;
                        return (double)(int)maskedRawData;
                    }
                case DataType.Unsigned32Bit:
                    {
                        uint maskedRawData = ConvertToUInt32(rawData, dataOffset, 4);
                        maskedRawData = ShiftBits(maskedRawData);
                        maskedRawData = maskedRawData & this.mask;
                        return (double)maskedRawData;
                    }
                case DataType.Signed8Bit:
                    {
                        // A single byte has no byte order to resolve, so it is read directly.
                        uint maskedRawData = rawData[dataOffset];
                        maskedRawData = ShiftBits(maskedRawData);
                        maskedRawData = maskedRawData & this.mask;
                        return (double)(sbyte)maskedRawData;
                    }
                case DataType.Unsigned8Bit:
                    {
                        uint maskedRawData = rawData[dataOffset];
                        maskedRawData = ShiftBits(maskedRawData);
                        maskedRawData = maskedRawData & this.mask;
                        return (double)maskedRawData;
                    }
                // Floating-point data bypasses both ShiftBits and the mask.
                case DataType.Double64Bit:
                    return BitConverter.ToDouble(rawData, dataOffset);
                case DataType.FloatingPoint32Bit:
                    return (double)BitConverter.ToSingle(rawData, dataOffset);
                default:
                    throw new BusinessException($"DataType: {dataType} not supported");
            }
        }

        /// <summary>
        /// Accumulates numberOfBytes bytes from startIndex, with the most significant byte first:
        /// little-endian walks backwards from the last byte and big-endian walks forwards. Example:
        /// bytes 0x34 0x12 read little-endian give 0x1234. Indexing goes through a pinned pointer
        /// with no bounds check, so callers must keep startIndex plus numberOfBytes inside rawData.
        /// More than four bytes would push the earliest ones out of the 32-bit result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint ConvertToUInt32(byte[] rawData, int startIndex, int numberOfBytes)
        {
            uint val = 0;
            fixed (byte* r = rawData)
            {
                if (byteOrder == ByteOrder.LittleEndian)
                {
                    for (int index = startIndex + numberOfBytes - 1; index >= startIndex; index--)
                    {
                        val <<= 8;
                        val |= r[index];
                    }
                    return val;
                }
                else
                {
                    for (int index = startIndex; index < startIndex + numberOfBytes; index++)
                    {
                        val <<= 8;
                        val |= r[index];
                    }
                    return val;
                }
            }
        }

        /// <summary>
        /// Values at or below zero are returned unchanged, and positive values are truncated to an
        /// integer before masking. Example: 300.7 with mask 0xFF gives 300 &amp; 0xFF = 44.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double MaskDouble(double dataValue)
        {
            if (!shouldMaskDoubles)
            {
                return dataValue;
            }

            if (dataValue <= 0)
            {
                return dataValue;
            }

            return ((uint)dataValue) & this.mask;
        }

        /// <summary>
        /// Any direction other than Left falls through to a right shift. C# keeps only the low five
        /// bits of a uint shift count, so a count of 32 shifts by zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint ShiftBits(uint rawValue)
        {
            switch (shiftDirection)
            {
                case ShiftDirection.Left:
                    rawValue = rawValue << bitsToShift;
                    break;
                default:
                case ShiftDirection.Right:
                    rawValue = rawValue >> bitsToShift;
                    break;
            }
            return rawValue;
        }

        private enum ShiftDirection
        {
            Left = 0,
            Right = 1
        }
    }
}
