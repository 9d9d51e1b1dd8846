/*
 * Contract that reads the file at a given path into an IConfigObject.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface IConfigFileReader
    {
        IConfigObject Read(string filePath);
    }
}
