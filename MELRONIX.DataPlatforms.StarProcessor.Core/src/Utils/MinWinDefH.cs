/*
 * Static helpers that split 32-bit values into 16-bit halves, take the high byte of a 16-bit
 * value, and join two 16-bit halves.
 */
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Utils
{
    #region Definition

    using UInt16 = UInt16;
    using UInt32 = UInt32;
    using UInt64 = UInt64;

    #endregion

    /// <summary>
    ///   This class is a conversation of minwindef.h
    /// </summary>
    public class MinWinDefH
    {
        public static void GetHiLo(UInt32 value, out UInt16 highPart, out UInt16 lowPart)
        {
            highPart = (UInt16)(value >> 16);
            lowPart = (UInt16)(value & 0xFFFF);
        }


        public static byte HiByte(UInt16 word)
        {
            return (byte)(((word) >> 8) & 0xFF);
        }


        public static UInt16 HiWord(UInt32 value)
        {
            return (UInt16)(value >> 16);
        }

        public static UInt16 LoWord(UInt32 value)
        {
            return (UInt16)value;
        }

        public static long MakeLong(UInt16 lowPart, UInt16 highPart)
        {
            // The halves are combined as int and cast through UInt32, so in the default unchecked
            // context the result is never negative: low 0x0001 with high 0xFFFF gives 0xFFFF0001,
            // which is 4294901761.
            return (UInt32)(lowPart | (highPart << 16));
        }
    }
}
