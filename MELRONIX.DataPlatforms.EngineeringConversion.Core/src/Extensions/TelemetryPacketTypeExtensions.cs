/*
 * Two predicates over telemetry packet types. IsPacketIncomplete is true only for the twelve-,
 * four- and sixty-word wide-band NotFull types, and IsPacketCompressed is true only for the
 * twelve- and sixty-word compressed wide-band types. Every other type yields false from both,
 * through the default arm.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions
{
    internal static class TelemetryPacketTypeExtensions
    {
        public static bool IsPacketIncomplete(this TelemetryPacketType telemetryPacketType)
        {
            return telemetryPacketType switch
            {
                TelemetryPacketType.TwelveWordWideBandNotFull => true,
                TelemetryPacketType.FourWordWideBandNotFull => true,
                TelemetryPacketType.SixtyWordWideBandNotFull => true,
                _ => false,
            };
        }

        public static bool IsPacketCompressed(this TelemetryPacketType telemetryPacketType)
        {
            return telemetryPacketType switch
            {
                TelemetryPacketType.TwelveWordCompressedWideBand => true,
                TelemetryPacketType.SixtyWordCompressedWideBand => true,
                _ => false,
            };
        }
    }
}
