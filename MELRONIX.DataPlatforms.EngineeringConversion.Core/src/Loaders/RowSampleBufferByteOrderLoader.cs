/*
 * Fetches the byte order of a row sample buffer, identified by session key, controller id and the
 * buffer's start and end addresses, from the session-based essentials service on every call. The
 * cached loader in this namespace can wrap it to avoid repeated service calls.
 */
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Loaders
{
    internal sealed class RowSampleBufferByteOrderLoader : IRowSampleBufferByteOrderLoader
    {
        private readonly ISessionBasedEssentialsService essentialsProvider;

        public RowSampleBufferByteOrderLoader(ISessionBasedEssentialsService essentialsProvider)
        {
            this.essentialsProvider = essentialsProvider;
        }

        public ByteOrder GetSampleBufferByteOrder(string sessionKey, byte controllerId, uint bufferStartAddress, uint bufferEndAddress)
        {
            return this.essentialsProvider.ProviderByteOrder(sessionKey, controllerId, bufferStartAddress, bufferEndAddress);
        }
    }
}
