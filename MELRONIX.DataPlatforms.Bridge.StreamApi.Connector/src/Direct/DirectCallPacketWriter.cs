/*
 * Receives batches of packet write requests, passes each batch through a session gate, and queues
 * what passes in an auto-starting buffer whose consumer does the broker writing. The consumer's
 * completion events are raised again from this writer. DirectCallWritingDtoFactory turns a
 * protobuf Packet into the request DTO, carrying both the content bytes and the whole serialized
 * packet. The gate always passes session and stream control packets. It passes other batches only
 * while their session key is active in the shared session context; otherwise it replaces the batch
 * with an empty one and counts the discarded requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Core.PrometheusMetrics;
using MELRONIX.Streaming.Contracts;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct;

internal sealed class DirectCallPacketWriter : IPacketWriter<WriteDataPacketRequestDto>
{
    /// <summary>
    /// Queue between WriteAsync callers and the PacketWritingBufferConsumer; its items are whole
    /// batches, not single requests.
    /// </summary>
    private readonly AutoStartBuffer<IReadOnlyList<WriteDataPacketRequestDto>> mainBuffer;
    private readonly IWritingRequestFlowGate flowGate;

    public DirectCallPacketWriter(ILogger logger,
                                  IBrokerWriterService brokerWriterService,
                                  IStreamRepository streamRepository,
                                  IStreamStartedPacketFactory streamStartedPacketFactory,
                                  IStreamStoppedPacketFactory streamStoppedPacketFactory,
                                  IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker,
                                  IWritingRequestFlowGateFactory flowGateFactory,
                                  int numberOfWritingUnit)
    {
        // The consumer gets a gate instance from flowGateFactory.Create() that is distinct from
        // the one stored in flowGate at the end of this constructor.
        var bufferConsumer = new PacketWritingBufferConsumer(logger,
                                                             brokerWriterService,
                                                             streamRepository,
                                                             streamStartedPacketFactory,
                                                             streamStoppedPacketFactory,
                                                             minMaxNanoSecSinceEpochTracker,
                                                             flowGateFactory.Create(),
                                                             numberOfWritingUnit);

        // Subscribed before the buffer exists, so the handler is attached before any batch can
        // reach the consumer.
        bufferConsumer.WritingPacketFinished += WritingBufferConsumer_WritingPacketFinished;

        // The same name is given to the buffer and its BufferMetricUpdater, so both report under
        // one label.
        this.mainBuffer = new AutoStartBuffer<IReadOnlyList<WriteDataPacketRequestDto>>(logger,
                                                                                        "bridge_direct_writing_buffer",
                                                                                        new BufferMetricUpdater("bridge_direct_writing_buffer"),
                                                                                        bufferConsumer);

        flowGate = flowGateFactory.Create();
    }

    /// <summary>
    /// Filtering happens on the caller's thread before buffering; a batch the gate rejects is still
    /// written to the buffer, as an empty list.
    /// </summary>
    public async Task WriteAsync(IReadOnlyList<WriteDataPacketRequestDto> data)
    {
        mainBuffer.Write(flowGate.Apply(data));

        // No asynchronous work is done, so the returned task is already complete once Write
        // returns.
        await Task.CompletedTask;
    }

    /// <summary>
    /// Raised once for each consumer WritingPacketFinished event, with this writer as the sender.
    /// </summary>
    public event EventHandler<(string dataSource, string sessionKey, Dictionary<string, string> identifiers)>? WritingPacketFinished;

    /// <summary>
    /// Tuple conversion is positional, so the consumer's DataSource, Stream and DataSourceMappings
    /// arrive as dataSource, sessionKey and identifiers; subscribers see the Stream value under the
    /// name sessionKey.
    /// </summary>
    private void WritingBufferConsumer_WritingPacketFinished(object? sender, (string DataSource, string Stream, Dictionary<string, string> DataSourceMappings) e)
    {
        this.WritingPacketFinished?.Invoke(this, e);
    }
}

internal sealed class DirectCallWritingDtoFactory : IWritingDtoFactory<WriteDataPacketRequestDto>
{
    public WriteDataPacketRequestDto Create(string dataSource, string stream, Packet packet)
    {
        // Only the content bytes go into PacketDto, while packet.ToByteArray() serializes the
        // whole packet as the last argument; SessionKey is carried both inside the PacketDto and
        // at the request level.
        return new WriteDataPacketRequestDto(new PacketDto(packet.Type, packet.SessionKey, packet.IsEssential, packet.Content.ToByteArray()),
                                             dataSource,
                                             stream,
                                             packet.SessionKey,
                                             packet.ToByteArray());
    }
}

internal class DropOldestRequestFlowGateFactory : IWritingRequestFlowGateFactory
{
    private readonly ISessionContext sessionContext;
    private readonly string dataSource;

    public DropOldestRequestFlowGateFactory(ISessionContext sessionContext, string dataSource)
    {
        this.sessionContext = sessionContext;
        this.dataSource = dataSource;
    }

    public IWritingRequestFlowGate Create()
    {
        // Each call builds a new gate with its own BridgeServiceMetricsUpdater, while every gate
        // from this factory shares the same session context and data source.
        return new DropOldestWritingPacketFlowGate(sessionContext, dataSource, new PrometheusMetrics.BridgeServiceMetricsUpdater());
    }
}

internal class DropOldestWritingPacketFlowGate : IWritingRequestFlowGate
{
    private readonly ISessionContext context;
    private readonly string dataSource;
    private readonly PrometheusMetrics.IBridgeServiceMetricsUpdater metricUpdater;

    /// <summary>
    /// Type names with the Packet suffix removed, e.g. NewSessionPacket becomes NewSession; this
    /// follows the same Replace convention the packet factories here use to set Packet.Type.
    /// </summary>
    private readonly string newSessionPacketType = "NewSessionPacket".Replace("Packet", "");
    private readonly string endOfSessionPacketType = "EndOfSessionPacket".Replace("Packet", "");
    private readonly string streamStartedPacketType = "StreamStartedPacket".Replace("Packet", "");

    private readonly string streamStoppedPacketType = "StreamStoppedPacket".Replace("Packet", "");


    public DropOldestWritingPacketFlowGate(ISessionContext context, string dataSource, PrometheusMetrics.IBridgeServiceMetricsUpdater bridgeServiceMetricsUpdater)
    {
        this.context = context;
        this.dataSource = dataSource;
        metricUpdater = bridgeServiceMetricsUpdater;
    }

    /// <summary>
    /// Returns the input list itself when the batch passes, or an empty array when it is dropped; a
    /// batch is never partially filtered.
    /// </summary>
    public IReadOnlyList<WriteDataPacketRequestDto> Apply(IReadOnlyList<WriteDataPacketRequestDto> dataPacketRequestDto)
    {
        if (dataPacketRequestDto.Count == 0)
            return dataPacketRequestDto;

        // The whole batch is judged by its first request; the types and session keys of later
        // requests are not examined.
        var first = dataPacketRequestDto[0];

        // Session and stream lifecycle packets pass even when their session key is not active.
        if (first.Message.Type == newSessionPacketType || first.Message.Type == endOfSessionPacketType || first.Message.Type == streamStartedPacketType || first.Message.Type == streamStoppedPacketType)
            return dataPacketRequestDto;

        var sessionKey = first.SessionKey;

        if (context.IsKeyActive(sessionKey))
            return dataPacketRequestDto;

        // The discard count is the full batch size, e.g. a dropped batch of 25 requests adds 25
        // under this session key and data source.
        metricUpdater.IncrementDiscardMessages(sessionKey, dataSource, "WriteDataPacketRequestDto", dataPacketRequestDto.Count);
        return Array.Empty<WriteDataPacketRequestDto>();
    }
}
