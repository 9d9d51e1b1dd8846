/*
 * Pulls the raw bytes of one row sample out of its words. The byte arrangement depends on two
 * settings: the byte order the buffer was read in and the sample's own byte order. The array is
 * sized by data type: one byte for 8-bit, two for 16-bit, and four for 32-bit and float. 64-bit
 * doubles and unknown types throw.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;
using System;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters
{
    internal static class RowSamplesByteExtractor
    {
        public static Byte[] GetBytes(RowSampleWords sampleWords)
        {
            switch (sampleWords.DataType)
            {
                case DataType.Signed8Bit:
                case DataType.Unsigned8Bit:
                    {
                        byte[] bytes = new byte[1];
                        byte[] data = ReadShortValue(sampleWords);
                        // For 8-bit types a nonzero HighByte selects the second byte of the
                        // two-byte read, and otherwise the first byte is taken.
                        if (sampleWords.HighByte > 0)
                        {
                            bytes[0] = data[1];
                        }
                        else
                        {
                            bytes[0] = data[0];
                        }
                        return bytes;
                    }
                case DataType.Signed16Bit:
                case DataType.Unsigned16Bit:
                    return ReadShortValue(sampleWords);
                case DataType.Signed32Bit:
                case DataType.Unsigned32Bit:
                case DataType.FloatingPoint32Bit:
                    // BitConverter lays out the assembled uint in the machine's byte order, so the
                    // array's order depends on the platform as well as on ReadUintValue.
                    return BitConverter.GetBytes(ReadUintValue(sampleWords));
                case DataType.Double64Bit:
                default:
                    throw new BusinessException("Unknown data type");
            }
        }

        /// <summary>
        /// Builds the uint from the first two words, most significant byte first, in one of four
        /// arrangements. With Words[0] = 0x1234 and Words[1] = 0x5678, a little-endian buffer with
        /// the default sample order gives 0x12345678 and with any other order gives 0x78563412. Any
        /// other buffer with the default order gives 0x34127856, and with any other order gives
        /// 0x56781234.
        /// </summary>
        private static uint ReadUintValue(RowSampleWords sampleWords)
        {
            if (sampleWords.BufferByteOrder == ByteOrder.LittleEndian)
            {
                if (sampleWords.ByteOrder == default(ByteOrder))
                {
                    return (uint)sampleWords.Words[0].HiByte << 24 | (uint)sampleWords.Words[0].LoByte << 16 | (uint)sampleWords.Words[1].HiByte << 8 | sampleWords.Words[1].LoByte;
                }

                return (uint)sampleWords.Words[1].LoByte << 24 | (uint)sampleWords.Words[1].HiByte << 16 | (uint)sampleWords.Words[0].LoByte << 8 | sampleWords.Words[0].HiByte;
            }

            if (sampleWords.ByteOrder == default(ByteOrder))
            {
                return (uint)sampleWords.Words[0].LoByte << 24 | (uint)sampleWords.Words[0].HiByte << 16 | (uint)sampleWords.Words[1].LoByte << 8 | sampleWords.Words[1].HiByte;
            }

            return (uint)sampleWords.Words[1].HiByte << 24 | (uint)sampleWords.Words[1].LoByte << 16 | (uint)sampleWords.Words[0].HiByte << 8 | sampleWords.Words[0].LoByte;
        }

        /// <summary>
        /// Returns Words[0] as [HiByte, LoByte] when a big-endian buffer meets the default sample
        /// order, or when a non-big-endian buffer matches the sample order; every other case
        /// returns [LoByte, HiByte].
        /// </summary>
        private static byte[] ReadShortValue(RowSampleWords rowSampleWords)
        {
            // Note: sample order is little endian, if buffer reading was little endian too then it's normal order.
            // Else if buffer reading was other same operation (little indian buffer ordering reads the real value backwards etc)
            // endianness expected will be changed.
            if ((rowSampleWords is not null && (rowSampleWords.BufferByteOrder == ByteOrder.BigEndian && rowSampleWords.ByteOrder == default(ByteOrder)))
                || (rowSampleWords.BufferByteOrder != ByteOrder.BigEndian && rowSampleWords.BufferByteOrder == rowSampleWords.ByteOrder))
                return new byte[] { rowSampleWords.Words[0].HiByte, rowSampleWords.Words[0].LoByte };
            else
                return new byte[] { rowSampleWords.Words[0].LoByte, rowSampleWords.Words[0].HiByte };
        }
    }
}
