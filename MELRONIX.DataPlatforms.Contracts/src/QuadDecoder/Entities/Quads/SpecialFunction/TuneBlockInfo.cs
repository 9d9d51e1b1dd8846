/*
 * Holds a 64-bit date-and-time value and a 16-bit checksum for one tune block. Both are readonly
 * and set from the primary constructor.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction
{
    [ExcludeFromCodeCoverage]
    public class TuneBlockInfo(ulong dateAndTime, ushort checksum) : IDisposable
    {
        public readonly ulong DateAndTime = dateAndTime;

        public readonly ushort Checksum = checksum;
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Nothing here is disposable, so this only sets the flag.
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
