/*
 * A FileStream that also implements the adapter interfaces: Stream returns the same object, and
 * the interface CopyTo forwards to the inherited copy method.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;

[ExcludeFromCodeCoverage]
internal class FileStreamAdapter : FileStream, IFileStreamAdapter
{
    public FileStreamAdapter(string path, FileMode fileMode) : base(path, fileMode)
    {
    }

    public FileStreamAdapter(string path, FileMode fileMode, FileAccess fileAccess) : base(path, fileMode, fileAccess)
    {
    }

    public FileStreamAdapter(string path, FileMode fileMode, FileAccess fileAccess, FileShare fileShare) : base(path,
        fileMode, fileAccess, fileShare)
    {
    }

    public Stream Stream => this;

    void IStreamAdapter.CopyTo(Stream destination)
    {
        // An unqualified call resolves to the inherited Stream.CopyTo, not this explicit interface
        // implementation, so it does not recurse.
        CopyTo(destination);
    }
}
