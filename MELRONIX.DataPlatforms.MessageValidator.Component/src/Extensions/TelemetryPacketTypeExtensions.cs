/*
 * Classifies telemetry packet types by checking membership in two fixed sets of enum values.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Extensions
{
    internal static class TelemetryPacketTypeExtensions
    {
        #region Public Methods

        /// <summary>
        /// Returns true only for the three _NoLapTimer_Incomplete values listed; any other value,
        /// including an undefined enum value, gives false.
        /// </summary>
        public static bool IsPacketIncomplete(this TelemetryPacketType telemetryPacketType)
        {
            if (telemetryPacketType == TelemetryPacketType.VarLapDeltaDist_NoLapTimer_Incomplete ||
                telemetryPacketType == TelemetryPacketType.VarLapDeltaExtendedRpt_NoLapTimer_Incomplete ||
                telemetryPacketType == TelemetryPacketType.VarLapDeltaRpt_NoLapTimer_Incomplete)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true only for CompressedReport and ExtendedCompressedDataRpt; every other value
        /// gives false.
        /// </summary>
        public static bool IsPacketCompressed(this TelemetryPacketType telemetryPacketType)
        {
            if (telemetryPacketType == TelemetryPacketType.CompressedReport ||
                telemetryPacketType == TelemetryPacketType.ExtendedCompressedDataRpt)
            {
                return true;
            }
            return false;
        }

        #endregion Public Methods
    }
}
