/*
 * Declares the contract for looking up the byte order of a sample buffer, keyed by session,
 * controller and the buffer's start and end address.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions
{
    public interface IRowSampleBufferByteOrderLoader
    {
        ByteOrder GetSampleBufferByteOrder(
            string sessionKey,
            byte controllerId,
            uint bufferStartAddress, uint bufferEndAddress);
    }
}
