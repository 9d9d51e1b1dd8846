/*
 * Pairs a 16-bit configuration source with a 32-bit configuration id, both fixed at construction.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction
{
    [ExcludeFromCodeCoverage]
    public class ConfigInfo(ushort configurationSource, uint configurationId) : IDisposable
    {
        public readonly ushort ConfigurationSource = configurationSource;
        public readonly uint ConfigurationId = configurationId;
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds only value types, so disposal just sets the flag, and later calls return at once.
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
