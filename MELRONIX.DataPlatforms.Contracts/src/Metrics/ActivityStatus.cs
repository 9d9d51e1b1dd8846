/*
 * Outcome of a metric activity; Unset is the default value, 0.
 */
namespace MELRONIX.DataPlatforms.Contracts.Metrics;

public enum ActivityStatus
{
    Unset,
    Ok,
    Error
}
