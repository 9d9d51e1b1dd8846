using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Converters;

internal interface IFrequencyToIntervalConverter
{
    /// <summary>
    /// Converts a frequency code to the sample interval in nanoseconds.
    /// </summary>
    ulong Convert(FrequencyCode frequencyCode);
}
