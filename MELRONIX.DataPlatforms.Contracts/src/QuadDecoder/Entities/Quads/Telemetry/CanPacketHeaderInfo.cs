/*
 * Header for a CAN data packet, made of a block format and two 16-bit words for the upper
 * delta-sequence bits. Disposing the header disposes all three parts. The caller therefore hands
 * them over at construction and should not use them after the header is disposed.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
public class CanPacketHeaderInfo : IDataPacketHeaderInfo, IDisposable
{
    private bool disposed;

    public CanPacketHeaderInfo(BlockFormatInfo blockFormatInfo, Word deltaSequenceB35ToB20, Word deltaSequenceB19ToB4)
    {
        this.BlockFormatInfo = blockFormatInfo;
        this.DeltaSequenceB35ToB20 = deltaSequenceB35ToB20;
        this.DeltaSequenceB19ToB4 = deltaSequenceB19ToB4;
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
        // Cleanup runs only on an explicit Dispose. The flag is set after it, so a second call
        // skips Cleanup entirely.
        if (disposing) Cleanup();

        this.disposed = true;
    }

    private void Cleanup()
    {
        this.BlockFormatInfo.Dispose();
        this.DeltaSequenceB19ToB4.Dispose();
        this.DeltaSequenceB35ToB20.Dispose();
    }
}
