using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.PrometheusMetrics;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.PromMetrics;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.MetricCollector.Client;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct;

/// <summary>
/// Turns one buffered batch of DTOs into OpenData packets on their data source's streams and writes them
/// through the packet writer; every DTO of the batch is disposed afterwards, written or not.
/// </summary>
internal sealed class PacketDtoConsumer<TWritingDto> : IBufferConsumer<IReadOnlyList<IPacketDto>>
{
    /// <summary>
    /// The step number under which the metric collector records that a message has been published.
    /// </summary>
    internal const int PublishingStepNumber = 4;

    private readonly ILogger logger;
    private readonly IDataSourceStreamSelector streamSelector;
    private readonly IPacketFactory packetFactory;
    private readonly IBridgeServiceMetricsUpdater metricsUpdater;
    private readonly IWritingDtoFactory<TWritingDto> writingDtoFactory;
    private readonly IPacketWriter<TWritingDto> packetWriter;
    private readonly IMetricCollector metricCollector;
    private readonly bool useStringIdentifier;
    private readonly IFlowGate flowGate;

    public PacketDtoConsumer(
        ILogger logger,
        IDataSourceStreamSelector streamSelector,
        IPacketFactory packetFactory,
        IBridgeServiceMetricsUpdater metricsUpdater,
        IWritingDtoFactory<TWritingDto> writingDtoFactory,
        IPacketWriter<TWritingDto> packetWriter,
        IMetricCollector metricCollector,
        bool useStringIdentifier,
        IFlowGate flowGate)
    {
        this.logger = logger;
        this.streamSelector = streamSelector;
        this.packetFactory = packetFactory;
        this.metricsUpdater = metricsUpdater;
        this.writingDtoFactory = writingDtoFactory;
        this.packetWriter = packetWriter;
        this.metricCollector = metricCollector;
        this.useStringIdentifier = useStringIdentifier;
        this.flowGate = flowGate;
    }

    public async Task Consume(IReadOnlyList<IPacketDto> item)
    {
        try
        {
            // Except uses the DTOs' equality and yields distinct elements. Each DTO the gate did
            // not return is counted once as discarded, and DTOs that compare equal are counted
            // together.
            var passed = flowGate.Apply(item);
            foreach (var discarded in item.Except(passed))
            {
                metricsUpdater.IncrementDiscardMessages(discarded.SessionKey, discarded.DataSource, discarded.GetType().Name);
            }

            var writingDtos = new List<TWritingDto>();
            foreach (var dto in passed)
            {
                // A DTO with no app name is metered under an empty app name and always goes to the
                // main stream.
                var appName = (dto as IAppBasedPacketDto)?.AppName ?? "";
                var selection = dto is IAppBasedPacketDto appBased
                    ? streamSelector.Select(appBased)
                    : new StreamSelectionResult(dto.DataSource, DataSourceStreamSelector.MainStream, dto.SessionKey);

                // A DTO can yield several packets or none. Each packet is metered separately, and
                // its byte count covers only its content.
                foreach (var packet in packetFactory.Create(dto, useStringIdentifier))
                {
                    writingDtos.Add(writingDtoFactory.Create(selection.DataSource, selection.Stream, packet));
                    // Published counters rise when a packet is queued for writing, before
                    // WriteAsync runs. A later failed write has therefore already been counted.
                    PublishingMetricProviders.TotalMessagesPublished.WithLabels(selection.SessionKey, selection.DataSource, packet.Type).Inc();
                    PublishingMetricProviders.TotalBytesPublished.WithLabels(selection.SessionKey, selection.DataSource, packet.Type).Inc(packet.Content.Length);
                }

                var type = dto.GetType().Name;
                metricsUpdater.IncrementProcessedMessagesCounter(dto.SessionKey, dto.DataSource, type, appName);
                // A DTO with zero samples leaves the samples counter untouched.
                var samples = SampleCount(dto);
                if (samples > 0)
                {
                    metricsUpdater.IncrementSamplesCounter(dto.SessionKey, dto.DataSource, type, appName, samples);
                }

                if (dto is ITrackingPacketDto tracking)
                {
                    // The publishing step is recorded before WriteAsync is awaited, not after the
                    // write completes.
                    metricCollector.Add(tracking.MessageId, tracking.DataBufferId, PublishingStepNumber);
                }
            }

            // All packets are built before any DTO is disposed. With no passed DTOs, an empty list
            // is still handed to the writer.
            await packetWriter.WriteAsync(writingDtos);
        }
        finally
        {
            // Every DTO in the batch is disposed here, including discarded ones and any batch
            // where conversion threw. None may be used after Consume returns.
            foreach (var dto in item)
            {
                dto.Dispose();
            }
        }
    }

    /// <summary>
    /// Example: a periodic DTO with 3 columns of 100 values each counts 300 samples.
    /// </summary>
    private static int SampleCount(IPacketDto dto) => dto switch
    {
        PeriodicDataPacketDto periodic => periodic.Columns.Sum(column => column.Values.Length),
        RowDataPacketDto row => row.Row.Values.Length,
        SynchroDataPacketDto synchro => synchro.SampleColumn.Values.Length,
        _ => 0
    };
}
