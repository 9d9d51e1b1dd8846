/*
 * Declares the public contract for recording a processing step by message id, correlation id and
 * step number, optionally with a timestamp, and an internal provider that may return null.
 */
using MELRONIX.DataPlatforms.Contracts.Metrics;

namespace MELRONIX.DataPlatforms.MetricCollector.Client;

/// <summary>
/// collector
/// </summary>
public interface IMetricCollector
{
    void Add(ulong messageId, ulong correlationId, int stepNumber);

    void Add(ulong messageId, ulong correlationId, int stepNumber, long timestampTick);
}

internal interface IMetricCollectorProvider
{
    IMetricCollector? Provide();
}
