/*
 * Holds one process-wide Prometheus counter, with a single "method" label, created when the class
 * is first used.
 */
using System.Diagnostics.CodeAnalysis;
using Prometheus;

namespace MELRONIX.DataPlatforms.Specifications.Core.PromMetrics;

[ExcludeFromCodeCoverage]
internal static class EssentialsMetricsProvider
{
    public static readonly Counter? NumberOfCallsToServiceMethods =
        Metrics.CreateCounter("specification_method_calls_total",
            "total number of method calls in specification", "method");
}
