/*
 * Queues batches of packet write requests in a named buffer and passes them on to the packet
 * writer connector. WriteDataPacket only hands a batch to the buffer. When the buffer raises
 * ItemReady, the handler sends each request in that batch, in list order, with one connector call
 * per request.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Core.PrometheusMetrics;
using MELRONIX.Streaming.Abstraction;
using MELRONIX.Streaming.Contracts;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct
{
    internal sealed class BrokerWriterService : IBrokerWriterService
    {
        private readonly IPacketWriterConnectorService packetWriterConnectorService;
        /// <summary>
        /// Holds whole batches rather than single requests.
        /// </summary>
        private readonly AutoStartBuffer<IReadOnlyList<WriteDataPacketRequestDto>> buffer;

        public BrokerWriterService(ILogger logger, IPacketWriterConnectorService packetWriterConnectorService)
        {
            this.packetWriterConnectorService = packetWriterConnectorService;
            buffer = new AutoStartBuffer<IReadOnlyList<WriteDataPacketRequestDto>>(
                logger, "direct_connector_writer_buffer", new BufferMetricUpdater("direct_connector_writer_buffer"));
            // Without this subscription nothing would forward buffered batches to the connector.
            buffer.ItemReady += Buffer_ItemReady;
        }
        public void WriteDataPacket(IReadOnlyList<WriteDataPacketRequestDto> request)
        {
            buffer.Write(request);
        }

        private void Buffer_ItemReady(object sender, IReadOnlyList<WriteDataPacketRequestDto> e)
        {
            foreach (var request in e)
            {
                // An empty batch makes no connector calls.
                packetWriterConnectorService.WriteDataPacket(request);
            }
        }       
    }
}
