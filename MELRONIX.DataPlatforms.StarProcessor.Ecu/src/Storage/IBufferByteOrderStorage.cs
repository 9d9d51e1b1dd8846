/*
 * Declares storage for buffer byte orders, added in bulk and queried by controller id with a
 * buffer start and end address.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

internal interface IBufferByteOrderStorage
{
    void AddRange(ICollection<BufferByteOrder> bufferByteOrders);

    IReadOnlyCollection<BufferByteOrder> Get(byte controllerId, uint bufferStartAddress, uint bufferEndAddress);
}
