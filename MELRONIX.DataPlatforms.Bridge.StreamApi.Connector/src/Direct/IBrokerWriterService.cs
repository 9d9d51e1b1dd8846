/*
 * Declares a broker writer that takes a whole list of write data packet requests in one call and
 * returns nothing.
 */
using System.Collections.Generic;

using MELRONIX.Streaming.Contracts;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct
{
    internal interface IBrokerWriterService
    {
        void WriteDataPacket(IReadOnlyList<WriteDataPacketRequestDto> request);
    }
}
