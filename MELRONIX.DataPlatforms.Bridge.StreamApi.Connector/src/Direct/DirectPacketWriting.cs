using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Configs;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.MetricCollector.Client;
using MELRONIX.Streaming.Abstraction;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct;

/// <summary>
/// The host's way in to the direct writing path: DTOs written to any of the buffers become OpenData
/// packets, written per data source and stream through the packet writer of their session key. A session's
/// streams stop once each buffer has taken its SessionEndDto; the packet writer then raises
/// WritingPacketFinished.
/// </summary>
public static class DirectPacketWriting
{
    public static (IReadOnlyList<AutoStartBuffer<IReadOnlyList<IPacketDto>>> Buffers, IPacketWriter PacketWriter) Create(
        ILogger logger,
        Func<string, IPacketWriterConnectorService> packetWriterConnectorServices,
        IMetricCollector metricCollector,
        ISessionContext sessionContext,
        string dataSource,
        bool autoStreams,
        IReadOnlyDictionary<string, string> appNameToStream,
        bool useStringIdentifier,
        int numberOfBuffers,
        TimeSpan utcOffset)
    {
        var minMaxTracker = new MinMaxNanoSecSinceEpochTracker();
        var brokerWriterService = new SessionBasedBrokerWriterService(
            logger,
            new PacketWriterConnectorServiceRepository(packetWriterConnectorServices),
            new SequentialWritingPacketFlowGate());
        var packetWriter = new DirectCallPacketWriter(
            logger,
            brokerWriterService,
            new StreamRepository(),
            new StreamStartedPacketFactory(),
            new StreamStoppedPacketFactory(),
            minMaxTracker,
            new DropOldestRequestFlowGateFactory(sessionContext, dataSource),
            numberOfBuffers);
        var selectionConfig = new DataSourceStreamSelectionConfig(
            autoStreams,
            appNameToStream.Select(mapping => new AppGroupToStreamMapping(mapping.Key, mapping.Value)).ToList());
        var buffers = new PacketDtoWriterBufferFactory(logger, selectionConfig, packetWriter, metricCollector, minMaxTracker, new SequentialFlowGateFactory(), useStringIdentifier)
            .Create(numberOfBuffers, utcOffset);
        return (buffers, packetWriter);
    }
}
