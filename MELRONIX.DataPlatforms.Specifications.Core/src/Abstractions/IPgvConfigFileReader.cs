/*
 * Extends IConfigFileReader with a second read of a file path that returns an IConfigObject for
 * the file's header.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface IPgvConfigFileReader : IConfigFileReader
    {
        IConfigObject ReadHeader(string filePath);
    }
}
