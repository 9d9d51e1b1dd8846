/*
 * Builds an integer id for a lap by adding the hash codes of its last lap number, trigger source
 * type and last-lap timestamp, so equal fields always give equal ids.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions
{
    internal static class LapInfoExtensions
    {
        public static int GetUniqueId(this LapInfo lapInfo)
        {
            return
                lapInfo.LastLapNumber.GetHashCode() +
                lapInfo.LapTriggerSourceType.GetHashCode() +
                lapInfo.TimestampLastLap.GetHashCode();
        }
    }
}
