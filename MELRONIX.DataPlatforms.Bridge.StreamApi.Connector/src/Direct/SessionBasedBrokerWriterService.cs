/*
 * Queues write batches in an auto-start buffer and writes them when the buffer raises ItemReady.
 * Each ready batch goes through the flow gate, and the connector service is looked up by each
 * request's session key. Requests with different session keys therefore go through different
 * writers, while the batch order is kept. WriteDataPacket only enqueues, and the repository is
 * queried once for every request rather than once per batch.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Core.PrometheusMetrics;
using MELRONIX.Streaming.Contracts;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct
{
    internal sealed class SessionBasedBrokerWriterService : IBrokerWriterService
    {
        private readonly IPacketWriterConnectorServiceRepository packetWriterConnectorServiceRepository;
        private readonly IWritingRequestFlowGate writingRequestFlowGate;
        private readonly AutoStartBuffer<IReadOnlyList<WriteDataPacketRequestDto>> buffer;

        public SessionBasedBrokerWriterService(
            ILogger logger,
            IPacketWriterConnectorServiceRepository packetWriterConnectorServiceRepository,
            IWritingRequestFlowGate writingRequestFlowGate)
        {
            this.packetWriterConnectorServiceRepository = packetWriterConnectorServiceRepository;
            this.writingRequestFlowGate = writingRequestFlowGate;
            // Batches are handled through the ItemReady subscription on the next line rather than
            // through a consumer object.
            buffer = new AutoStartBuffer<IReadOnlyList<WriteDataPacketRequestDto>>(logger, "direct_connector_writer_buffer", new BufferMetricUpdater("direct_connector_writer_buffer"), null);
            buffer.ItemReady += Buffer_ItemReady;
        }

        public void WriteDataPacket(IReadOnlyList<WriteDataPacketRequestDto> request)
        {
            buffer.Write(request);
        }

        private void Buffer_ItemReady(object? sender, IReadOnlyList<WriteDataPacketRequestDto> e)
        {
            var packetsToSend = writingRequestFlowGate.Apply(e);

            foreach (var request in packetsToSend)
            {
                // The lookup runs for every request, so a session's writer is whatever the
                // repository returns for that key at write time.
                packetWriterConnectorServiceRepository.Get(request.SessionKey).WriteDataPacket(request);
            }
        }
    }
}
