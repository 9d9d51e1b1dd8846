/*
 * Holds the byte and word forms of the delta and run-length delimiters and of the new-delta-sample
 * marker, which sets only the top bit of its width.
 */
namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Constants
{
    internal static class PacketCompressionConstants
    {
        public const byte DeltaCompressionDelimiterByte = 0xFF;
        public const byte RleCompressionDelimiterByte = 0x00;
        public const byte NewDeltaCompressionSampleValueByte = 0x80;

        public const ushort DeltaCompressionDelimiterWord = 0xFFFF;
        public const ushort RleCompressionDelimiterWord = 0x0000;
        public const ushort NewDeltaCompressionSampleValueWord = 0x8000;
    }
}
