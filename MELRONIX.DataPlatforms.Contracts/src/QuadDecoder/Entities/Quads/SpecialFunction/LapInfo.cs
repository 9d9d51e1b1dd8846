/*
 * Records the last lap number, the LapTriggerSourceType that triggered that lap and the timestamp
 * of the last lap. All three are readonly fields set from the primary constructor.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction
{
    [ExcludeFromCodeCoverage]
    public class LapInfo(ushort lastLapNumber, LapTriggerSourceType lapTriggerSourceType, ulong timestampLastLap)
        : IDisposable
    {
        public readonly ushort LastLapNumber = lastLapNumber;
        public readonly LapTriggerSourceType LapTriggerSourceType = lapTriggerSourceType;
        public readonly ulong TimestampLastLap = timestampLastLap;
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// No member is disposable, so this only sets the flag. StatsPacketInfo still calls it when
        /// it is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
        }
    }
}
