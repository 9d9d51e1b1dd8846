/*
 * Holds a two-byte word read as a version pair. It keeps the raw bytes, the combined 16-bit value
 * and the two version parts taken from them. Dispose only marks the instance and releases nothing.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

[ExcludeFromCodeCoverage]
public class QuadVersionWord : IWord, IDisposable
{
    /// <summary>
    /// A shared zero word whose type is Word, not QuadVersionWord.
    /// </summary>
    public static readonly Word Zero = new(0, 0);

    public readonly byte SubVersion;
    public readonly byte Version;
    public readonly byte LoByte;
    public readonly byte HiByte;
    public readonly ushort Value;

    private bool disposed;

    /// <summary>
    /// Passes the Word's HiByte and LoByte in the order the byte constructor expects them.
    /// </summary>
    public QuadVersionWord(Word word) : this(word.HiByte, word.LoByte)
    {
    }

    public QuadVersionWord(byte hi, byte lo)
    {
        this.LoByte = lo;
        this.HiByte = hi;
        // The lo byte becomes the upper eight bits and hi the lower eight, so hi=0x02 and lo=0x01
        // give 0x0102, which is 258.
        this.Value = (ushort) ((lo << 8) | hi);
        this.SubVersion = hi;
        this.Version = lo;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public override string ToString()
    {
        // Prints the combined Value in decimal, for example "258", rather than the Version and
        // SubVersion pair.
        return $"{Value}";
    }

    protected virtual void Dispose(bool disposing)
    {
        if (this.disposed) return;
        this.disposed = true;
    }
}
