/*
 * A data-packet header with block format info and two delta-sequence Words but no block id. It
 * implements IDataPacketHeaderInfo rather than the logger-and-telemetry header interface that
 * SynchroPacketHeaderInfo uses.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry
{
    [ExcludeFromCodeCoverage]
    public class UndefinedPacketHeaderInfo(
        BlockFormatInfo blockFormatInfo,
        Word deltaSequenceB35ToB20,
        Word deltaSequenceB19ToB4)
        : IDataPacketHeaderInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        public BlockFormatInfo BlockFormatInfo { get; } = blockFormatInfo;

        public Word DeltaSequenceB35ToB20 { get; } = deltaSequenceB35ToB20;

        public Word DeltaSequenceB19ToB4 { get; } = deltaSequenceB19ToB4;

        /// <summary>
        /// Releases the format info and both delta Words when disposing is true. The flag makes a
        /// second call return before touching them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                BlockFormatInfo.Dispose();
                DeltaSequenceB35ToB20.Dispose();
                DeltaSequenceB19ToB4.Dispose();
            }

            disposed = true;
        }
    }
}
