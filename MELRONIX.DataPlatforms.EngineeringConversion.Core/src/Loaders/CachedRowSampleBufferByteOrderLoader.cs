/*
 * Wraps another byte order loader with a cache keyed by controller id and the buffer's start and
 * end addresses. Repeated lookups of the same buffer within a session therefore reach the inner
 * loader only once. Only the most recent session's entries are kept, and switching the session key
 * discards them.
 */
using System;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Loaders
{
    internal sealed class CachedRowSampleBufferByteOrderLoader : IRowSampleBufferByteOrderLoader
    {
        private readonly IRowSampleBufferByteOrderLoader bufferByteOrderLoader;
        private readonly Dictionary<Tuple<byte, uint, uint>, ByteOrder> cachedInfo = new Dictionary<Tuple<byte, uint, uint>, ByteOrder>();
        private string cachedSessionKey;

        public CachedRowSampleBufferByteOrderLoader(IRowSampleBufferByteOrderLoader bufferByteOrderLoader)
        {
            this.bufferByteOrderLoader = bufferByteOrderLoader;
        }

        public ByteOrder GetSampleBufferByteOrder(string sessionKey, byte controllerId, uint bufferStartAddress, uint bufferEndAddress)
        {
            // The cache holds results of one session at a time and is cleared when the session
            // key changes.
            if (!string.Equals(sessionKey, this.cachedSessionKey, StringComparison.Ordinal))
            {
                this.cachedInfo.Clear();
                this.cachedSessionKey = sessionKey;
            }

            // Tuple.Create gives a key with value equality, so two lookups with the same
            // controller id and addresses land on the same entry.
            var tuple = Tuple.Create(controllerId, bufferStartAddress, bufferEndAddress);

            if (this.cachedInfo.TryGetValue(tuple, out var value))
            {
                return value;
            }

            var result = this.bufferByteOrderLoader.GetSampleBufferByteOrder(sessionKey, controllerId, bufferStartAddress, bufferEndAddress);

            // Add does not meet a duplicate here, since this key was looked up and missed just
            // above.
            this.cachedInfo.Add(tuple, result);

            return result;
        }
    }
}
