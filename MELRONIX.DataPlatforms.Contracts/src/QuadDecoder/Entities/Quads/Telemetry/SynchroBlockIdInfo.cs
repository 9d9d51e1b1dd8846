/*
 * Identifies a synchro block by a 16-bit parameter id exposed through IBlockIdInfo, and records
 * whether the block is active.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry
{
    [ExcludeFromCodeCoverage]
    public class SynchroBlockIdInfo(ushort paramId, bool isActive) : IBlockIdInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        public ushort ParamId { get; } = paramId;

        public readonly bool IsActive = isActive;

        /// <summary>
        /// Holds only value types, so disposal just sets the flag.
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
