/*
 * Detail level of a metric; Basic is the default value, 0.
 */
namespace MELRONIX.DataPlatforms.Contracts.Metrics;

public enum MetricLevel
{
    Basic,

    Detailed,

}
