using System.IO;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;

/// <summary>
/// A readable stream behind an interface; disposing it closes the underlying stream.
/// </summary>
public interface IStreamAdapter : IDisposable
{
    Stream Stream { get; }
    long Length { get; }
    int Read(byte[] buffer, int offset, int count);
    void CopyTo(Stream destination);
}
