/*
 * Masks over 16-bit values: the high byte holds the controller id, and in the low byte bit 7 is
 * the small region flag and bits 0-6 the region size, or the whole byte is blocks in row.
 */
namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Masks.Telemetry;

internal static class ControllerIdAndRegionSizeMasks
{
    public const ushort ControllerIdMask = 0b1111111100000000;

    public const ushort SmallRegionFlagMask = 0b0000000010000000;

    public const ushort RegionSizeMask = 0b0000000001111111;

    public const ushort BlocksInRowMask = 0b0000000011111111;
}
