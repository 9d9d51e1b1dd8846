/*
 * Reads one 2- or 4-byte value from a byte buffer and advances the shared index by the value size,
 * choosing the byte arrangement from the original and buffer byte orders. No bounds check is made
 * here, so callers check first that enough bytes remain.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extractors
{
    internal static class ExtractorHelpers
    {
        public static uint ReadValue(ref byte[] quadDataInBytes, ref uint dataIndex, ushort valueSize,
            ByteOrder originalByteOrder, ByteOrder bufferByteOrder)
        {
            uint currentValue;
            // For two-byte values, matching orders read the first byte as the high byte (0x12 0x34
            // gives 0x1234), and differing orders read it as the low byte (0x3412).
            if (valueSize == 2)
            {
                if (originalByteOrder == bufferByteOrder)
                {
                    currentValue = ((uint)quadDataInBytes[dataIndex] << 8) | quadDataInBytes[dataIndex + 1];
                }
                else
                {
                    currentValue = ((uint)quadDataInBytes[dataIndex + 1] << 8) | quadDataInBytes[dataIndex];
                }
            }
            else
            {
                // Any size other than 2 reads four bytes, but the index still moves by valueSize.
                currentValue = ReadUintValue(ref quadDataInBytes, dataIndex, originalByteOrder, bufferByteOrder);
            }

            dataIndex += valueSize;
            return currentValue;
        }

        /// <summary>
        /// Picks one of four arrangements of the four bytes from the two orders, testing each order
        /// only against BigEndian or LittleEndian, so any other value takes the fallback branch.
        /// </summary>
        private static uint ReadUintValue(ref byte[] quadDataInBytes, uint dataIndex,
            ByteOrder originalByteOrder, ByteOrder bufferByteOrder)
        {
            // With a big-endian buffer, a little-endian original reads the bytes as written (01 02
            // 03 04 gives 0x01020304), and any other original reverses them (0x04030201).
            if (bufferByteOrder == ByteOrder.BigEndian)
            {
                if (originalByteOrder == ByteOrder.LittleEndian)
                {
                    return ((uint)quadDataInBytes[dataIndex + 0] << 24) |
                           ((uint)quadDataInBytes[dataIndex + 1] << 16) |
                           ((uint)quadDataInBytes[dataIndex + 2] << 8) |
                           (uint)quadDataInBytes[dataIndex + 3];
                
                }
                return ((uint)quadDataInBytes[dataIndex + 3] << 24) |
                       ((uint)quadDataInBytes[dataIndex + 2] << 16) |
                       ((uint)quadDataInBytes[dataIndex + 1] << 8) |
                       (uint)quadDataInBytes[dataIndex + 0];
            }

            // With any other buffer order, a little-endian original keeps the words in place and
            // swaps the bytes within each, so 01 02 03 04 gives 0x02010403.
            if (originalByteOrder == ByteOrder.LittleEndian)
            {
                return ((uint)quadDataInBytes[dataIndex + 1] << 24) |
                       ((uint)quadDataInBytes[dataIndex + 0] << 16) |
                       ((uint)quadDataInBytes[dataIndex + 3] << 8) |
                       (uint)quadDataInBytes[dataIndex + 2];
            }

            // Otherwise the two words trade places with their bytes kept as they are, so 01 02 03
            // 04 gives 0x03040102.
            return ((uint)quadDataInBytes[dataIndex + 2] << 24) |
                   ((uint)quadDataInBytes[dataIndex + 3] << 16) |
                   ((uint)quadDataInBytes[dataIndex + 0] << 8) |
                   (uint)quadDataInBytes[dataIndex + 1];
        }
    }
}
