/*
 * Header masks: the upper twelve bits give the parameter id, bit 8 and bits 0-3 give the two
 * frequency code parts, and bit 4 gives a shifted frequency flag.
 */
namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Masks.Telemetry;

public static class LoggerAndTelemetryHeaderMasks
{
    public const ushort ParamIdMask = 0b1111111111110000;

    public const ushort FrequencyCodeHiMask = 0b0000000100000000;

    public const ushort FrequencyCodeLoMask = 0b0000000000001111;

    public const ushort FlagsFrequencyHighShiftedMask = 0b0000000000010000;

    public const ushort IsSynchroActiveMask = 0b0000000000001111;
}
