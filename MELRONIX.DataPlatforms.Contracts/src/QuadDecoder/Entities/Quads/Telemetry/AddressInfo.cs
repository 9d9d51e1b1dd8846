/*
 * Carries four 32-bit addresses, fixed at construction: a start and end pair, and a buffer start
 * and end pair. The constructor stores each value as given and does not check their order or
 * range. Dispose only sets a flag.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
public class AddressInfo : IDisposable
{
    public readonly uint StartAddress;
    public readonly uint EndAddress;
    public readonly uint BufferStartAddress;
    public readonly uint BufferEndAddress;

    private bool disposed;

    public AddressInfo(uint startAddress, uint endAddress, uint bufferStartAddress, uint bufferEndAddress)
    {
        this.StartAddress = startAddress;
        this.EndAddress = endAddress;
        this.BufferStartAddress = bufferStartAddress;
        this.BufferEndAddress = bufferEndAddress;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Repeated Dispose calls return here, because there is nothing to release.
        if (this.disposed) return;
        this.disposed = true;
    }
}
