/*
 * Extends block identifier info with a frequency code and an interval in nanoseconds for periodic
 * blocks.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

public interface IPeriodicBlockIdInfo : IBlockIdInfo
{
    FrequencyCode FrequencyCode { get; }
    ulong IntervalInNanoseconds { get; }
}
