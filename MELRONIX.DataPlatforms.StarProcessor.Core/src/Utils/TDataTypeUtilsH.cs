/*
 * Converts between one 64-bit value and its two 32-bit halves, with the low half holding the lower
 * bits.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Utils
{
    #region Definition

    using DWord = System.UInt32;
    using QWord = System.UInt64;

    #endregion

    /// <summary>
    ///   This class is a conversation of TDataTypeUtils.h
    /// </summary>
    public class TDataTypeUtilsH
    {
        public static QWord DWordsToQWord(DWord lowValue, DWord highValue)
        {
            // High 2 and low 1 give 0x0000000200000001; the halves never overlap, so the sum
            // cannot carry.
            return ((QWord)highValue << 32) + lowValue;
        }

        public static void QWordToDWords(out DWord lowValue, out DWord highValue, QWord value)
        {
            highValue = (DWord)(value >> 32);
            lowValue = (DWord)(value & 0xFFFFFFFF);
        }
    }
}
