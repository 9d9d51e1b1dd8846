/*
 * Header for a standard periodic packet, with the same parts as the low-rate header: periodic
 * block id, block format and two high delta-sequence words. BlockIdInfo returns the periodic id
 * through its base interface. Dispose disposes every part, so the parts belong to the header once
 * passed in.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
public class PeriodicPacketHeaderInfo : IPeriodicHeaderInfo
{
    private bool disposed;

    /// <summary>
    /// The block id comes first among the arguments but is assigned last; each assignment stands
    /// alone, so the order has no effect.
    /// </summary>
    public PeriodicPacketHeaderInfo(
        IPeriodicBlockIdInfo blockIdInfo,
        BlockFormatInfo blockFormatInfo,
        Word deltaSequenceB35ToB20,
        Word deltaSequenceB19ToB4
    )
    {
        this.BlockFormatInfo = blockFormatInfo;
        this.DeltaSequenceB35ToB20 = deltaSequenceB35ToB20;
        this.DeltaSequenceB19ToB4 = deltaSequenceB19ToB4;
        this.PeriodicBlockIdInfo = blockIdInfo;
    }

    public IPeriodicBlockIdInfo PeriodicBlockIdInfo { get; }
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
            // BlockIdInfo on the next line is this same object, so it is disposed twice. The calls
            // come in the reverse order from the low-rate header's, which makes no difference
            // given the disposed guard.
            PeriodicBlockIdInfo.Dispose();
            BlockIdInfo.Dispose();
            BlockFormatInfo.Dispose();
            DeltaSequenceB19ToB4.Dispose();
            DeltaSequenceB35ToB20.Dispose();
        }

        this.disposed = true;
    }
}
