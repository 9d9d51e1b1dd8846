/*
 * Turns a packet's 16-bit words into a list of uncompressed BinarySample byte arrays. Extract
 * copies the word values into a byte buffer, works out how many samples to read, and hands off to
 * ReadBinarySamples. That method reads fixed-size values through ExtractorHelpers.ReadValue until
 * the count is met or the buffer runs short, and AddSamples trims each value to the byte width of
 * the data type. For one-word samples, the buffer byte order passed to ReadValue is the opposite
 * of the input order, which reverses how ReadValue pairs the two bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extractors
{
    internal sealed class BinarySamplesExtractor :
        IBinarySamplesExtractor
    {
        public IReadOnlyList<BinarySample> Extract(Word[] words, ByteOrder byteOrder, DataType dataType, byte nWordsPerSample, bool isComplete)
        {
            var inputByteOrder = byteOrder;
            var samples = new List<BinarySample>();

            var quadDataLength = words.Length;
            var quadData = words.Select(x => x.Value).ToArray();
            var uintQuadData = new ushort[quadDataLength];
            Array.Copy(quadData, 0, uintQuadData, 0, quadDataLength);

            var bufferByteOrder = inputByteOrder;
            // Only for one-word samples is the buffer order set opposite to the input order, so
            // ReadValue's equality test gives the other byte pairing than it would for matching
            // orders; for two-word samples both orders stay equal.
            if (nWordsPerSample == 1)
            {
                bufferByteOrder = inputByteOrder == ByteOrder.BigEndian
                    ? ByteOrder.LittleEndian
                    : ByteOrder.BigEndian;
            }

            // Complete packets hold only samples, so the count is words divided by words per
            // sample (6 words of 2 gives 3); incomplete packets carry the count in their last
            // word. An empty word array throws on that last-word read, an nWordsPerSample of 0
            // divides by zero, and the cast to ushort keeps only the low 16 bits.
            var samplesInPacket = (ushort)(isComplete
                ? quadData.Length / nWordsPerSample
                : quadData[quadData.Length - 1]);
            var quadDataLengthInBytes = uintQuadData.Length * sizeof(ushort);
            var quadDataInBytes = new byte[quadDataLengthInBytes];
            // BlockCopy copies the words' raw memory, so each word's byte order in the buffer
            // follows the machine's endianness.
            Buffer.BlockCopy(uintQuadData, 0, quadDataInBytes, 0, quadDataLengthInBytes);

            uint dataIndex = 0;
            // valueSize is in bytes: one word per sample gives 2 and two words give 4; dataIndex
            // starts at 0 and is advanced by the reads.
            ReadBinarySamples(samplesInPacket, quadDataInBytes, (ushort)(nWordsPerSample * sizeof(ushort)), dataType,
                inputByteOrder, bufferByteOrder,
                ref dataIndex, ref samples);

            return samples;
        }

        /// <summary>
        /// Reads samplesInPacket values in order from the byte buffer, advancing dataIndex by
        /// valueSize each time; with a count of zero the loop never runs and nothing is added.
        /// </summary>
        private static void ReadBinarySamples(ushort samplesInPacket, byte[] quadDataInBytes,
            ushort valueSize, DataType dataType, ByteOrder originalByteOrder, ByteOrder bufferByteOrder,
            ref uint dataIndex, ref List<BinarySample> samples)
        {
            var currentSamplesInPacket = 0;
            var acquireNextValue = currentSamplesInPacket < samplesInPacket;
            while (acquireNextValue)
            {
                // A trailing fragment shorter than one value is left unread, so fewer samples than
                // counted come back when the count exceeds what the buffer holds.
                if (quadDataInBytes.Length - dataIndex < valueSize)
                {
                    break;
                }

                var currentValue = ExtractorHelpers.ReadValue(ref quadDataInBytes, ref dataIndex, valueSize,
                    originalByteOrder, bufferByteOrder);
                if (acquireNextValue)
                {
                    AddSamples(currentValue, dataType, ref samples);

                    currentSamplesInPacket++;
                    acquireNextValue = currentSamplesInPacket < samplesInPacket;
                }
            }
        }

        /// <summary>
        /// Keeps only the low byte for 8-bit types, the low two bytes for 16-bit types and all four
        /// bytes for 32-bit types, with signed and unsigned types given the same raw bits.
        /// BitConverter.GetBytes lays the bytes out in machine order, and an unlisted type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static void AddSamples(uint currentValue, DataType dataType,
            ref List<BinarySample> samples)
        {
            switch (dataType)
            {
                case DataType.Unsigned8Bit:
                    samples.Add(new BinarySample(new[] { (byte)currentValue }));
                    break;
                case DataType.Signed8Bit:
                    samples.Add(new BinarySample(new[] { (byte)currentValue }));
                    break;
                case DataType.Unsigned16Bit:
                    var data = BitConverter.GetBytes((ushort)currentValue);
                    samples.Add(new BinarySample(data));
                    break;
                case DataType.Signed16Bit:
                    var data3 = BitConverter.GetBytes((ushort)currentValue);
                    samples.Add(new BinarySample(data3));
                    break;
                case DataType.Unsigned32Bit:
                    samples.Add(new BinarySample(BitConverter.GetBytes(currentValue)));
                    break;
                case DataType.Signed32Bit:
                    samples.Add(new BinarySample(BitConverter.GetBytes(currentValue)));
                    break;
                case DataType.FloatingPoint32Bit:
                    samples.Add(new BinarySample(BitConverter.GetBytes(currentValue)));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
            }
        }
    }
}
