/*
 * Declares a contract for receiving a read-only batch of DataBuffer items in a single call.
 */
using System.Collections.Generic;
namespace MELRONIX.DataPlatforms.Contracts.Base
{
    public interface IDataBufferHandler
    {
        void Handle(IReadOnlyList<DataBuffer> dataBuffers);
    }
}
