/*
 * Three row message kinds, from TP_ROW at 0 to TP_ROW32 at 2.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum RowMsgType
    {
        TP_ROW,
        TP_STD,
        TP_ROW32
    }
}
