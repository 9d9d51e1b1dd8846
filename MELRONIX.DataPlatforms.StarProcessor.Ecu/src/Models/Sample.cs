/*
 * Immutable single reading: a numeric value with its timestamp, data status and an error-state
 * flag, all fixed at construction.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

public class Sample
{
    public Sample(double value, ulong timestamp, DataStatus dataStatus, bool inErrorState)
    {
        Value = value;
        DataStatus = dataStatus;
        InErrorState = inErrorState;
        Timestamp = timestamp;
    }

    public DataStatus DataStatus { get; }

    public bool InErrorState { get; }

    public ulong Timestamp { get; }

    public double Value { get; }
}
