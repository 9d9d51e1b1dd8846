/*
 * Header of a synchro telemetry packet: a SynchroBlockIdInfo, the block format and two
 * delta-sequence Words, exposed as an ILoggerAndTelemetryPacketHeaderInfo. BlockIdInfo returns the
 * same SynchroBlockIdInfo object under the interface type, and disposal releases all four parts.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry
{
    [ExcludeFromCodeCoverage]
    public class SynchroPacketHeaderInfo(
        SynchroBlockIdInfo blockIdInfo,
        BlockFormatInfo blockFormatInfo,
        Word deltaSequenceB35ToB20,
        Word deltaSequenceB19ToB4)
        : ILoggerAndTelemetryPacketHeaderInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        public readonly SynchroBlockIdInfo SynchroBlockIdInfo = blockIdInfo;

        public IBlockIdInfo BlockIdInfo => SynchroBlockIdInfo;

        public BlockFormatInfo BlockFormatInfo { get; } = blockFormatInfo;

        public Word DeltaSequenceB35ToB20 { get; } = deltaSequenceB35ToB20;

        public Word DeltaSequenceB19ToB4 { get; } = deltaSequenceB19ToB4;

        /// <summary>
        /// Disposing through BlockIdInfo disposes SynchroBlockIdInfo itself. The format info and
        /// both delta Words follow, and the flag prevents a repeat.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                BlockIdInfo.Dispose();
                BlockFormatInfo.Dispose();
                DeltaSequenceB19ToB4.Dispose();
                DeltaSequenceB35ToB20.Dispose();
            }

            disposed = true;
        }
    }
}
