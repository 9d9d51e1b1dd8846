/*
 * Passes each batch through unchanged, so the requests written and their order are exactly those
 * given.
 */
using MELRONIX.Streaming.Contracts;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct
{
    internal class SequentialWritingPacketFlowGate : IWritingRequestFlowGate
    {
        public IReadOnlyList<WriteDataPacketRequestDto> Apply(
            IReadOnlyList<WriteDataPacketRequestDto> dataPacketRequestDto)
        {
            return dataPacketRequestDto;
        }
    }
}
