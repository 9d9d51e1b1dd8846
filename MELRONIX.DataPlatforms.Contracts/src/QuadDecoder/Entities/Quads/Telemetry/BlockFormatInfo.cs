/*
 * Records a block's telemetry packet type together with two byte-wide fields: low delta-sequence
 * bits and a logged-block count. The header classes in this namespace take it as a constructor
 * argument and dispose it from their own Dispose.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
public class BlockFormatInfo : IDisposable
{
    public readonly TelemetryPacketType TelemetryPacketType;
    public readonly byte DeltaSequenceB0ToB3;
    public readonly byte BlockLoggedCount;

    private bool disposed;

    public BlockFormatInfo(TelemetryPacketType telemetryPacketType, byte deltaSequenceB0ToB3, byte blockLoggedCount)
    {
        this.TelemetryPacketType = telemetryPacketType;
        this.DeltaSequenceB0ToB3 = deltaSequenceB0ToB3;
        this.BlockLoggedCount = blockLoggedCount;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // A second Dispose returns at once, which lets several owners dispose the same instance.
        if (this.disposed) return;
        this.disposed = true;
    }
}
