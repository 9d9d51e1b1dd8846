/*
 * AsSigned treats LoByte as the upper byte and reinterprets the result as a two's-complement
 * short, so LoByte 0xFF with HiByte 0xFE gives -2. AsBigEndian puts LoWord's value in the upper 16
 * bits.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions
{
    internal static class WordExtensions
    {
        public static short AsSigned(this Word word)
        {
            return (short)((word.LoByte << 8) | word.HiByte);
        }

        public static uint AsBigEndian(this DoubleWord doubleWord)
        {
            var msWord = doubleWord.LoWord.Value;
            uint msShiftedWord = (uint)msWord << 16;
            var lsWord = doubleWord.HiWord.Value;
            return msShiftedWord | lsWord;
        }
    }
}
