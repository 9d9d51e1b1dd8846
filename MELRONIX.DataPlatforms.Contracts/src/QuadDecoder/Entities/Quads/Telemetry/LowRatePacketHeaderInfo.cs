/*
 * Header for a low-rate periodic packet: the periodic block id (parameter, frequency and
 * interval), the block format and the two high delta-sequence words. BlockIdInfo returns the same
 * object as PeriodicBlockIdInfo, seen through the base interface. Disposing the header disposes
 * every part it was given.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
public class LowRatePacketHeaderInfo : IPeriodicHeaderInfo, IDisposable
{
    private bool disposed;

    public LowRatePacketHeaderInfo(
        IPeriodicBlockIdInfo blockIdInfo,
        BlockFormatInfo blockFormatInfo,
        Word deltaSequenceB35ToB20,
        Word deltaSequenceB19ToB4
    )
    {
        BlockFormatInfo = blockFormatInfo;
        DeltaSequenceB35ToB20 = deltaSequenceB35ToB20;
        DeltaSequenceB19ToB4 = deltaSequenceB19ToB4;
        this.PeriodicBlockIdInfo = blockIdInfo;
    }

    public IPeriodicBlockIdInfo PeriodicBlockIdInfo { get; }
    /// <summary>
    /// Returns the PeriodicBlockIdInfo reference unchanged, typed as the base interface.
    /// </summary>
    public IBlockIdInfo BlockIdInfo => PeriodicBlockIdInfo;
    public BlockFormatInfo BlockFormatInfo { get; }
    public Word DeltaSequenceB35ToB20 { get; }
    public Word DeltaSequenceB19ToB4 { get; }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (this.disposed) return;

        if (disposing)
        {
            // BlockIdInfo and PeriodicBlockIdInfo are one object, so it receives two Dispose
            // calls. When it is a PeriodicBlockIdInfo, its disposed flag makes the second call
            // return at once.
            BlockIdInfo.Dispose();
            PeriodicBlockIdInfo.Dispose();
            BlockFormatInfo.Dispose();
            DeltaSequenceB19ToB4.Dispose();
            DeltaSequenceB35ToB20.Dispose();
        }

        this.disposed = true;
    }
}
