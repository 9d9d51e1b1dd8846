/*
 * Decodes a compressed packet into the same BinarySample byte arrays as the plain extractor.
 * Extract takes the sample width from the data type, byte-swaps every word for one-word samples,
 * reads the sample count from the last word and copies the words into a byte buffer.
 * ReadCompressedSample then runs a state machine over that buffer. Run-length instructions emit
 * one value several times, and once the delimiter code appears, every later instruction is a delta
 * code that adjusts or replaces the running value. The run state and the state enum are passed by
 * ref, so changes made by helpers persist between loop passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Constants;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Enums;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extractors
{
    internal sealed class CompressedBinarySamplesExtractor : IBinarySamplesExtractor
    {
        /// <summary>
        /// Tracks the current run: Size is the run length taken from the instruction code, and
        /// Count is how many of its samples have been emitted. Because this is a mutable struct, it
        /// must be passed by ref, or the helpers would update a copy.
        /// </summary>
        private struct MultipleSamples
        {
            public ushort Size;
            public ushort Count;

            public MultipleSamples(ushort size, ushort count)
            {
                Size = size;
                Count = count;
            }
        }

        public IReadOnlyList<BinarySample> Extract(Word[] words, ByteOrder byteOrder, DataType dataType, byte nWordsPerSample, bool isComplete)
        {
            var samples = new List<BinarySample>();
            var inputByteOrder = byteOrder;
            var multipleSamples = new MultipleSamples();

            var quadDataLength = words.Length;
            var uintQuadData = new ushort[quadDataLength];
            Array.Copy(words.Select(x => x.Value).ToArray(), 0, uintQuadData, 0, quadDataLength);

            var bufferByteOrder = inputByteOrder;
            // The width comes from GetSampleSizeInWords, which throws a BusinessException for
            // unsupported types before any decoding starts.
            var sampleSizeInWords = dataType.GetSampleSizeInWords();
            if (sampleSizeInWords == 1)
            {
                // Swaps the two bytes of every word, so 0x1234 becomes 0x3412; this includes the
                // last word, which holds the count.
                for (var i = 0; i < uintQuadData.Length; i++)
                {
                    uintQuadData[i] = (ushort)(((uintQuadData[i] & 0xFF00) >> 8) | ((uintQuadData[i] & 0xFF) << 8));
                }
            }

            // GetSampleCount undoes that swap for one-word samples, so the count is the last
            // word's original value in either case. A count of zero returns an empty list before
            // any decoding.
            var samplesInPacket = GetSampleCount(uintQuadData, sampleSizeInWords);
            if (samplesInPacket == 0)
            {
                return samples;
            }

            var nextForwardSampleState = NextForwardSampleState.AcquireInstruction;
            var quadDataLengthInBytes = uintQuadData.Length * sizeof(ushort);
            var quadDataInBytes = new byte[quadDataLengthInBytes];
            Buffer.BlockCopy(uintQuadData, 0, quadDataInBytes, 0, quadDataLengthInBytes);

            uint dataIndex = 0;
            var valueSize = (ushort)(sampleSizeInWords * sizeof(ushort));
            ReadCompressedSample(samplesInPacket, quadDataInBytes, valueSize, dataType,
                inputByteOrder, bufferByteOrder,
                ref multipleSamples,
                ref nextForwardSampleState,
                ref dataIndex,
                ref samples);
            return samples;
        }

        private static ushort GetSampleCount(ushort[] quadData, uint nWordsInSample)
        {
            // Reads the last element, so an empty word array throws IndexOutOfRangeException here.
            var quadDataLength = quadData[quadData.Length - 1];
            if (nWordsInSample == 1)
            {
                return (ushort)(((quadDataLength & 0xFF00) >> 8) | ((quadDataLength & 0xFF) << 8));
            }

            return quadDataLength;
        }

        /// <summary>
        /// Emits one sample per pass until samplesInPacket have been produced or fewer than
        /// valueSize bytes remain at the top of a pass. previousValueSaved marks delta mode, and
        /// currentValue carries the running value from pass to pass.
        /// </summary>
        private static void ReadCompressedSample(ushort samplesInPacket, byte[] quadDataInBytes, ushort valueSize, DataType dataType,
            ByteOrder originalByteOrder, ByteOrder bufferByteOrder,
            ref MultipleSamples multipleSamples,
            ref NextForwardSampleState nextForwardSampleState,
            ref uint dataIndex,
            ref List<BinarySample> samples)
        {
            var currentSamplesInPacket = 0;
            var previousValueSaved = false;
            uint currentValue = 0;
            var acquirePacket = true;
            // Two-byte values use one-byte codes, the Byte constants and 0x100 as the wrap
            // constant for negative deltas; four-byte values switch to two-byte codes, the Word
            // constants and 0x10000.
            ushort newSampleCode = PacketCompressionConstants.DeltaCompressionDelimiterByte;
            ushort newReferenceValueCode = PacketCompressionConstants.NewDeltaCompressionSampleValueByte;
            uint deltaSubtractConstant = 0x100;
            if (valueSize != 2)
            {
                newSampleCode = PacketCompressionConstants.DeltaCompressionDelimiterWord;
                newReferenceValueCode = PacketCompressionConstants.NewDeltaCompressionSampleValueWord;
                deltaSubtractConstant = 0x10000;
            }

            while (acquirePacket)
            {
                var dataAvailable = quadDataInBytes.Length - dataIndex;
                if (dataAvailable < valueSize)
                {
                    break;
                }

                switch (nextForwardSampleState)
                {
                    case NextForwardSampleState.AcquireInstruction:
                        ushort code = 0;
                        // Outside delta mode, each instruction starts with a code read here;
                        // inside delta mode, ReadNextDeltaValue reads its own code instead.
                        if (!previousValueSaved)
                        {
                            code = ReadCode(quadDataInBytes, valueSize, ref dataIndex);
                            dataAvailable--;
                            if (dataAvailable < valueSize)
                            {
                                break;
                            }

                            // After a zero code, the next code is taken as the run length without
                            // being compared to the delimiter.
                            if (code == 0)
                            {
                                code = ReadCode(quadDataInBytes, valueSize, ref dataIndex);
                                dataAvailable--;
                                if (dataAvailable < valueSize)
                                {
                                    break;
                                }
                            }
                            else if (code == newSampleCode)
                            {
                                // Nothing resets this flag, so the delimiter switches to delta
                                // mode for the rest of the packet, and the first delta code is
                                // read in this same pass.
                                previousValueSaved = true;
                            }
                        }

                        if (previousValueSaved)
                        {
                            ReadNextDeltaValue(originalByteOrder, bufferByteOrder,
                                quadDataInBytes, valueSize,
                                newReferenceValueCode, deltaSubtractConstant,
                                ref dataIndex,
                                ref currentValue);
                        }
                        else
                        {
                            // Any other code is a run length: the value after it is emitted in
                            // this pass, and further copies come from the DecompressMultiSample
                            // state.
                            currentValue = ReadMultipleSamplesInstruction(ref quadDataInBytes, ref dataIndex, ref nextForwardSampleState,
                                ref multipleSamples,
                                valueSize, originalByteOrder, bufferByteOrder, code);
                        }

                        break;

                    // Reads a full value with no code in front of it.
                    case NextForwardSampleState.AcquireSample:
                        currentValue = ExtractorHelpers.ReadValue(ref quadDataInBytes, ref dataIndex,
                            valueSize, originalByteOrder, bufferByteOrder);
                        break;

                    // Consumes no bytes and re-emits the last value. A run code of 3 yields the
                    // value once from the instruction and twice here (Count 2 and 3), then returns
                    // to reading instructions.
                    case NextForwardSampleState.DecompressMultiSample:
                        multipleSamples.Count++;
                        if (multipleSamples.Count == multipleSamples.Size)
                        {
                            nextForwardSampleState = NextForwardSampleState.AcquireInstruction;
                        }

                        break;

                    // An unknown state stops decoding without emitting a sample.
                    default:
                        acquirePacket = false;
                        break;
                }

                // Each pass that does not hit the default case emits the current value once and
                // counts it toward samplesInPacket.
                if (acquirePacket)
                {
                    AddSamples(currentValue, dataType, ref samples);

                    currentSamplesInPacket++;
                    acquirePacket = currentSamplesInPacket < samplesInPacket;
                }
            }
        }

        /// <summary>
        /// Same byte trimming as the plain extractor, except that an unlisted type throws a
        /// BusinessException.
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
                    samples.Add(new BinarySample(BitConverter.GetBytes((ushort)currentValue)));
                    break;

                case DataType.Signed16Bit:
                    samples.Add(new BinarySample(BitConverter.GetBytes((ushort)currentValue)));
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
                    throw new BusinessException($"Unknown data type {dataType}");
            }
        }

        /// <summary>
        /// Byte mode reads one byte, and word mode reads two bytes with the second as the high
        /// byte, so 0x34 0x12 gives 0x1234. The index advances by half the value size, 1 or 2
        /// bytes, matching the code width.
        /// </summary>
        private static ushort ReadCode(byte[] quadDataInBytes, ushort valueSize, ref uint dataIndex)
        {
            ushort code;
            if (valueSize == 2)
            {
                code = quadDataInBytes[dataIndex];
            }
            else
            {
                code = (ushort)((quadDataInBytes[dataIndex + 1] << 8) | (ushort)quadDataInBytes[dataIndex]);
            }

            dataIndex += (ushort)(valueSize >> 1);
            return code;
        }

        /// <summary>
        /// Applies one delta instruction to the running value held in currentValue, reading one
        /// code and, for the reference code, a full value after it.
        /// </summary>
        private static void ReadNextDeltaValue(
            ByteOrder originalByteOrder, ByteOrder bufferByteOrder,
            byte[] quadDataInBytes, ushort valueSize,
            ushort newReferenceValueCode, uint deltaSubtractConstant,
            ref uint dataIndex,
            ref uint currentValue)
        {
            var code = ReadCode(quadDataInBytes, valueSize, ref dataIndex);

            // The reference code loads a fresh full value; if fewer than valueSize bytes remain,
            // the running value is left unchanged.
            if (code == newReferenceValueCode)
            {
                var dataAvailable = quadDataInBytes.Length - dataIndex;
                if (dataAvailable < valueSize)
                {
                    return;
                }

                currentValue = ExtractorHelpers.ReadValue(ref quadDataInBytes, ref dataIndex,
                    valueSize, originalByteOrder, bufferByteOrder);
            }
            else if (code >= newReferenceValueCode)
            {
                // Codes above the reference code are negative deltas, so the value drops by the
                // wrap constant minus the code: in byte mode, when 0xFF is above the reference
                // code, it lowers the value by 0x100 - 0xFF = 1. The result wraps as a uint.
                currentValue = currentValue - (deltaSubtractConstant - code);
            }
            else
            {
                // Lower codes are added as they are, so a code of 5 adds 5; AddSamples later keeps
                // only the low bytes of the result.
                currentValue += code;
            }
        }

        /// <summary>
        /// Starts a run: Size takes the code, and the value after it is read and counted as the
        /// first sample. Only a run longer than one switches to DecompressMultiSample, so codes 0
        /// and 1 both yield a single sample.
        /// </summary>
        private static uint ReadMultipleSamplesInstruction(ref byte[] quadDataInBytes, ref uint dataIndex, ref NextForwardSampleState nextForwardSampleState,
            ref MultipleSamples multipleSamples,
            ushort valueSize, ByteOrder originalByteOrder, ByteOrder bufferByteOrder, ushort code)
        {
            multipleSamples.Size = code;

            var currentValue = ExtractorHelpers.ReadValue(ref quadDataInBytes, ref dataIndex,
                valueSize, originalByteOrder, bufferByteOrder);

            multipleSamples.Count = 1;
            if (multipleSamples.Count < multipleSamples.Size)
            {
                nextForwardSampleState = NextForwardSampleState.DecompressMultiSample;
            }

            return currentValue;
        }
    }
}
