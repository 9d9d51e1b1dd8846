/*
 * Bit helpers on 32-bit values: testing one error bit, shifting in either direction by a signed
 * count, and splitting a value into a DoubleWord of byte-swapped 16-bit halves built through the
 * injected IUshortExtensions.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions
{
    internal sealed class UintExtensions : IUintExtensions
    {
        private readonly IUshortExtensions ushortExtensions;

        public UintExtensions(IUshortExtensions ushortExtensions)
        {
            this.ushortExtensions = ushortExtensions;
        }

        public bool IsInError(uint value, byte errorBitPosition)
        {
            // Tests only the bit at errorBitPosition: position 3 uses mask 0x8, so 0x9 is in error
            // and 0x6 is not. The int shift uses only the low 5 bits of the count, so position 35
            // also tests bit 3.
            return (value & (1 << errorBitPosition)) != 0;
        }

        public uint ShiftBits(uint value, int bitsToShift)
        {
            // A positive count shifts right, and zero or a negative count shifts left by its
            // magnitude: -4 turns 0x1 into 0x10, and 4 turns 0x10 back into 0x1.
            if (bitsToShift <= 0)
            {
                value = value << -1 * bitsToShift;
                return value;
            }

            value = value >> bitsToShift;
            return value;
        }

        public DoubleWord ToBigEndianDoubleWord(uint value)
        {
            // The low half becomes HiWord and the high half becomes LoWord, each byte-swapped:
            // 0x12345678 gives HiWord (hi 0x78, lo 0x56) and LoWord (hi 0x34, lo 0x12).
            // AsBigEndian in WordExtensions reads LoWord as the upper half.
            var hiWord = this.ushortExtensions.ToBigEndianWord((ushort)(value & 0xFFFF));
            var loWord = this.ushortExtensions.ToBigEndianWord((ushort)(value >> 16));

            return new DoubleWord(hiWord, loWord);
        }
    }
}
