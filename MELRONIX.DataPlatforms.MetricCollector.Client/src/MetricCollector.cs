/*
 * Turns each recorded step into a MetricPacket and feeds it to a batch processor. The processor
 * hands lists of packets to Publish, which forwards them to the injected buffer consumer. Data
 * goes from Add to the batcher to Publish to the consumer.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Metrics;
using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.MetricCollector.Client;

internal class MetricCollector : IMetricCollector
{
    private readonly IBufferConsumer<IReadOnlyList<MetricPacket>> bufferConsumer;

    private readonly TimeAndSizeWindowBatchProcessor<MetricPacket> batching;

    public MetricCollector(IBufferConsumer<IReadOnlyList<MetricPacket>> bufferConsumer, int batchSize, int timeWindowSize)
    {
        this.bufferConsumer = bufferConsumer;
        // Publish is wired as the batch callback, and the processor gets a new
        // CancellationTokenSource of its own rather than one passed in from outside.
        batching = new TimeAndSizeWindowBatchProcessor<MetricPacket>(process: Publish,
            new CancellationTokenSource(),
            batchSize: batchSize,
            timeWindowSize: timeWindowSize);
    }

    public void Add(ulong messageId, ulong correlationId, int stepNumber)
    {
        // Stamps the packet with the current UTC time in DateTime ticks, which are 100-nanosecond
        // units.
        Add(messageId, correlationId, stepNumber, DateTime.UtcNow.Ticks);
    }

    public void Add(ulong messageId, ulong correlationId, int stepNumber, long timestampTick)
    {
        batching.Add(new MetricPacket
        {
            CorrelationId = correlationId,
            MessageId = messageId,
            StepNumber = stepNumber,
            TimestampTicks = timestampTick
        });
    }

    public async Task Publish(IReadOnlyList<MetricPacket> packets)
    {
        await bufferConsumer.Consume(packets);
    }
}
