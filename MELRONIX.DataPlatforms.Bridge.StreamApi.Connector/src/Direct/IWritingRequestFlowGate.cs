/*
 * Declares a gate that maps a list of write data packet requests to another list of the same
 * request type.
 */
using System.Collections.Generic;

using MELRONIX.Streaming.Contracts;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct
{
    internal interface IWritingRequestFlowGate
    {
        IReadOnlyList<WriteDataPacketRequestDto> Apply(IReadOnlyList<WriteDataPacketRequestDto> dataPacketRequestDto);
    }
}
