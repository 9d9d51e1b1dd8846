/*
 * Internal ushort units: TSU_1_MCSEC to TSU_ON_NEW take 0 to 15, the range a 4-bit field holds,
 * then TSU_NON_DET is 1000 and TSU_UNDEFINED 10000.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    internal enum ScalingUnit : ushort
    {
        TSU_1_MCSEC,
        TSU_10_MCSEC,
        TSU_100_MCSEC,
        TSU_1_MSEC,
        TSU_10_MSEC,
        TSU_100_MSEC,
        TSU_1_SEC,
        TSU_10_SEC,
        TSU_1_MIN,
        TSU_1_HOUR,
        TSU_1_DAY,
        TSU_1_DEG,
        TSU_1_REV,
        TSU_1_CYC,
        TSU_1_SEG,
        TSU_ON_NEW,
        TSU_NON_DET = 1000,
        TSU_UNDEFINED = 10000,
    }
}
