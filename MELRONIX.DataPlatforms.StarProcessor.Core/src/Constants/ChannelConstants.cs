/*
 * Bit masks and field values for a 32-bit channel id and two 16-bit words, plus a table of
 * power-of-ten microsecond lengths.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Constants
{
    internal class ChannelConstants
    {
        /// <summary>
        /// Entries 0 to 9 rise tenfold from 1 to 1,000,000,000; the eleventh entry is 1.
        /// </summary>
        internal static long[] FreqMicroSecs =
        [
            1L,
            10L,
            100L,
            1000L,
            10000L,
            100000L,
            1000000L,
            10000000L,
            100000000L,
            1000000000L,
            1 /* TSU_1_DAY is not useable as it has no fixed absolute length */
        ];

        /// <summary>
        /// Id fields are bits 30-31 for data format, bits 27-29 for packet type and bits 24-26 for
        /// block size; e.g. 0x83000000 masks to Star2NonVolatile and 12-word.
        /// </summary>
        internal const uint ChanidPacketTypeThirdParty = 0x20000000;
        internal const uint ChannelIdBlockSize12Word = 0x03000000;

        internal const uint ChannelIdBlockSize20Word = 0x04000000;
        internal const uint ChannelIdBlockSize4Word = 0x01000000;
        internal const uint ChannelIdBlockSize60Word = 0x05000000;
        internal const uint ChannelIdBlockSize8Word = 0x02000000;
        internal const uint ChannelIdBlockSizeMask = 0x07000000;

        internal const uint ChannelIdBlockSizeSpare1 = 0x00000000;
        internal const uint ChannelIdBlockSizeSpare3 = 0x07000000;
        internal const uint ChannelIdBlockSizeVariable = 0x06000000;

        internal const uint ChannelIdDataFormatMask = 0xC0000000;
        internal const uint ChannelIdDataFormatSpare = 0x40000000;
        internal const uint ChannelIdDataFormatStar1LoggingTelemetry = 0x00000000;
        internal const uint ChannelIdDataFormatStar2NonVolatile = 0x80000000;
        internal const uint ChannelIdDataFormatStar2Volatile = 0xC0000000;

        internal const uint ChannelIdPacketTypeFrequency = 0x08000000;

        internal const uint ChannelIdPacketTypeMask = 0x38000000;

        internal const uint ChannelIdPacketTypeSlowRow = 0x10000000;
        internal const uint ChannelIdPacketTypeSynchro = 0x18000000;

        /// <summary>
        /// The offset is the low 15 bits of the word, and bit 15 marks the parameter as enabled.
        /// </summary>
        internal const ushort ChannelOffsetMask = 0x7FFF;
        internal const ushort ChannelParamEnabled = 0x8000;

        /// <summary>
        /// (w &amp; ScalingUnitMask) &gt;&gt; ScalingUnitShift gives a unit from 0 to 15; e.g.
        /// 0x3064 gives unit 3 and mantissa 0x064, which is 100.
        /// </summary>
        internal const ushort MantisaMask = 0x0FFF;

        internal const ushort ScalingUnitMask = 0xF000;

        internal const int ScalingUnitShift = 12;
    }
}
