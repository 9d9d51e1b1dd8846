/*
 * Keeps the upper twelve bits of a block id word as the packet type.
 */
namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Masks.Telemetry;

internal static class HeaderBlockIdMasks
{
    public const ushort PacketTypeMask = 0b1111111111110000;
}
