/*
 * Builds a requested number of output buffers, each with its own consumer chain that turns packet
 * DTOs into write requests for one shared packet writer. Each buffer is named with its index, as
 * in bridge_dto_handler_buffer_0 and bridge_dto_handler_buffer_1, and the same name goes to its
 * metrics updater. Every buffer gets a new PacketDtoConsumer with its own stream selector, packet
 * factories and flow gate. The logger, selection config, writer, metric collector, min/max tracker
 * and string-identifier flag are shared by all of them.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.PrometheusMetrics;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Core.PrometheusMetrics;
using MELRONIX.DataPlatforms.MetricCollector.Client;
using MELRONIX.Streaming.Abstraction;
using MELRONIX.Streaming.Contracts;
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct
{
    internal sealed class PacketDtoWriterBufferFactory : IPacketDtoWriterBufferFactory
    {
        private readonly ILogger logger;
        private readonly IDataSourceStreamSelectionConfig selectionConfig;
        private readonly IMetricCollector metricCollector;
        private readonly IMinMaxNanoSecSinceEpochTracker minMaxTracker;
        private readonly IFlowGateFactory flowGateFactory;
        private readonly bool useStringIdentifier;
        private readonly IPacketWriter<WriteDataPacketRequestDto> directCallPacketWriter;

        public PacketDtoWriterBufferFactory(
            ILogger logger,
            IDataSourceStreamSelectionConfig selectionConfig,
            IPacketWriter<WriteDataPacketRequestDto> packetWriter,
            IMetricCollector metricCollector,
            IMinMaxNanoSecSinceEpochTracker minMaxTracker,
            IFlowGateFactory flowGateFactory,
            bool useStringIdentifier)
        {
            this.logger = logger;
            this.selectionConfig = selectionConfig;
            this.metricCollector = metricCollector;
            this.minMaxTracker = minMaxTracker;
            this.flowGateFactory = flowGateFactory;
            this.useStringIdentifier = useStringIdentifier;
            directCallPacketWriter = packetWriter;
        }

        /// <summary>
        /// A numberOfBuffers of zero or less skips the loop and returns an empty list; utcOffset
        /// reaches the session-start packet factory of every consumer.
        /// </summary>
        public IReadOnlyList<AutoStartBuffer<IReadOnlyList<IPacketDto>>> Create(int numberOfBuffers, TimeSpan utcOffset)
        {
            List<AutoStartBuffer<IReadOnlyList<IPacketDto>>> buffers = new List<AutoStartBuffer<IReadOnlyList<IPacketDto>>>();

            for (int i = 0; i < numberOfBuffers; i++)
            {
                // With numberOfBuffers = 3, buffers 0, 1 and 2 are created, each with a consumer
                // of its own.
                var outputBuffer = new AutoStartBuffer<IReadOnlyList<IPacketDto>>(
                    logger,
                    $"bridge_dto_handler_buffer_{i}",
                    new BufferMetricUpdater($"bridge_dto_handler_buffer_{i}"),
                    CreateConsumers(utcOffset));

                buffers.Add(outputBuffer);
            }

            return buffers;
        }

        /// <summary>
        /// Called once per buffer, so no two consumers share a selector, packet factory or flow
        /// gate; flowGateFactory.Create runs once on each call.
        /// </summary>
        private PacketDtoConsumer<WriteDataPacketRequestDto> CreateConsumers(TimeSpan utcOffset)
        {
            return new PacketDtoConsumer<WriteDataPacketRequestDto>(
                        logger,
                        new DataSourceStreamSelector(selectionConfig),
                        new PacketFactory(
                            new SessionStartPacketFactory(utcOffset),
                            new SessionEndPacketFactory(),
                            minMaxTracker),
                        new BridgeServiceMetricsUpdater(),
                        new DirectCallWritingDtoFactory(),
                        directCallPacketWriter,
                        metricCollector,
                        useStringIdentifier,
                        flowGateFactory.Create());
        }
    }
}
