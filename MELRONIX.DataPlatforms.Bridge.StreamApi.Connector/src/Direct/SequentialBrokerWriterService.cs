/*
 * Queues write batches in an auto-start buffer and writes them as they become ready. Each ready
 * batch goes through the flow gate, and every request it returns is written through one connector
 * service. That service is fetched once, under the key "global_session", so requests from all
 * sessions share a single writer in buffer order. WriteDataPacket only enqueues; writing happens
 * in the ItemReady handler.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Core.PrometheusMetrics;
using MELRONIX.Streaming.Abstraction;
using MELRONIX.Streaming.Contracts;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct
{
    internal sealed class SequentialBrokerWriterService : IBrokerWriterService
    {
        private readonly IWritingRequestFlowGate writingRequestFlowGate;
        private readonly AutoStartBuffer<IReadOnlyList<WriteDataPacketRequestDto>> buffer;
        private readonly IPacketWriterConnectorService writerConnectorService;

        public SequentialBrokerWriterService(
            ILogger logger,
            IPacketWriterConnectorServiceRepository packetWriterConnectorServiceRepository,
            IWritingRequestFlowGate writingRequestFlowGate)
        {
            this.writingRequestFlowGate = writingRequestFlowGate;

            // Batches are handled through the ItemReady subscription on the next line rather than
            // through a consumer object.
            buffer = new AutoStartBuffer<IReadOnlyList<WriteDataPacketRequestDto>>(logger, "direct_connector_writer_buffer", new BufferMetricUpdater("direct_connector_writer_buffer"), null);
            buffer.ItemReady += Buffer_ItemReady;

            // Looked up once here, so every later batch reuses this same service instance.
            writerConnectorService = packetWriterConnectorServiceRepository.Get("global_session");
        }

        public void WriteDataPacket(
            IReadOnlyList<WriteDataPacketRequestDto> request)
        {
            buffer.Write(request);
        }

        private void Buffer_ItemReady(
            object? sender,
            IReadOnlyList<WriteDataPacketRequestDto> e)
        {
            // Requests are written one at a time, in the order the gate returns them.
            var packetsToSend = writingRequestFlowGate.Apply(e);

            foreach (var request in packetsToSend)
            {
                writerConnectorService.WriteDataPacket(request);
            }
        }
    }
}
