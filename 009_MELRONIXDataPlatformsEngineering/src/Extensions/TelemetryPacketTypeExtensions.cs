using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions
{
    internal static class TelemetryPacketTypeExtensions
    {
        /// <summary>
        /// Incomplete packets carry their sample count in the last word instead of deriving it from
        /// the length.
        /// </summary>
        public static bool IsPacketIncomplete(this TelemetryPacketType telemetryPacketType)
        {
            return telemetryPacketType switch
            {
                TelemetryPacketType.Transient => true,
                TelemetryPacketType.TransientWithUniqueEventId => true,
                TelemetryPacketType.Synchro => true,
                _ => false,
            };
        }

        public static bool IsPacketCompressed(this TelemetryPacketType telemetryPacketType)
        {
            return telemetryPacketType switch
            {
                TelemetryPacketType.TransientCompressed => true,
                TelemetryPacketType.TransientCompressedWithUniqueEventId => true,
                _ => false,
            };
        }
    }
}
