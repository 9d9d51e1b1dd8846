/*
 * Header for a row packet: controller id and region size info, block format and the two high
 * delta-sequence words. It implements IDataPacketHeaderInfo but, unlike the periodic headers, has
 * no block id.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
public class RowPacketHeaderInfo : IDataPacketHeaderInfo, IDisposable
{
    /// <summary>
    /// Held as a public readonly field, while the other parts are properties. Dispose below
    /// releases only the block format and the two words, not this value.
    /// </summary>
    public readonly ControllerIdAndRegionSizeInfo ControllerIdAndRegionSizeInfo;

    private bool disposed;

    public RowPacketHeaderInfo(
        ControllerIdAndRegionSizeInfo controllerIdAndRegionSizeInfo,
        BlockFormatInfo blockFormatInfo,
        Word deltaSequenceB35ToB20,
        Word deltaSequenceB19ToB4
    )
    {
        this.BlockFormatInfo = blockFormatInfo;
        this.DeltaSequenceB35ToB20 = deltaSequenceB35ToB20;
        this.DeltaSequenceB19ToB4 = deltaSequenceB19ToB4;
        ControllerIdAndRegionSizeInfo = controllerIdAndRegionSizeInfo;
    }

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
            // Releases the block format and both delta words, which the caller handed over at
            // construction.
            BlockFormatInfo.Dispose();
            DeltaSequenceB19ToB4.Dispose();
            DeltaSequenceB35ToB20.Dispose();
        }

        this.disposed = true;
    }
}
