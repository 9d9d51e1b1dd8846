/*
 * Contract for a file stream that also exposes the native file handle and byte-range locking.
 */
using Microsoft.Win32.SafeHandles;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;

public interface IFileStreamAdapter : IStreamAdapter
{
    nint Handle { get; }
    SafeFileHandle SafeFileHandle { get; }

    void Lock(long position, long length);
    void Unlock(long position, long length);
}
