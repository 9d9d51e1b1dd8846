/*
 * High byte gives the logged block count, bits 4-7 the packet type, and bits 0-3 the delta
 * sequence; a full low-byte mask serves frequency parsing.
 */
namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Masks.Telemetry;

internal static class HeaderBlockFormatMasks
{
    public const ushort BlockLoggedCountMask = 0b1111111100000000;

    public const ushort DataPacketTypeMask = 0b11110000;

    public const ushort DeltaSequenceB3ToB0Mask = 0b1111;

    public const byte FrequencyParsingLoByteMask = 0b11111111;
}
