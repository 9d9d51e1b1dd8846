/*
 * Wraps the array of Word values that form a packet's payload. The array is stored by reference,
 * not copied, so later changes to it show through Words. Dispose only sets a flag and does not
 * dispose the words.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
public class DataWords : IDisposable
{
    public readonly Word[] Words;

    private bool disposed;

    public DataWords(Word[] words)
    {
        this.Words = words;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (this.disposed) return;
        this.disposed = true;
    }
}
