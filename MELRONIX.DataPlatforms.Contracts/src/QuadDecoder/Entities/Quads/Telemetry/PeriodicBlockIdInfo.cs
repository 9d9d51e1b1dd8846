/*
 * Identifies a periodic block by parameter id, frequency code and sample interval in nanoseconds.
 * The interval is stored as passed in, not worked out from the frequency code. Dispose only sets a
 * flag.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
public class PeriodicBlockIdInfo : IPeriodicBlockIdInfo
{
    private bool disposed;

    public PeriodicBlockIdInfo(ushort paramId, FrequencyCode frequencyCode, ulong intervalInNanoseconds)
    {
        ParamId = paramId;
        FrequencyCode = frequencyCode;
        IntervalInNanoseconds = intervalInNanoseconds;
    }

    public FrequencyCode FrequencyCode { get; }
    public ulong IntervalInNanoseconds { get; }
    public ushort ParamId { get; }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (this.disposed) return;
        // The flag makes repeated Dispose calls harmless. The header classes rely on this, because
        // they reach this object through two properties and dispose it twice.
        this.disposed = true;
    }
}
