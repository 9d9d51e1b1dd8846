/*
 * Contract that reads the data for a pgvId into an IPgvConfigObject.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface IPgvFileReader
    {
        IPgvConfigObject Read(string pgvId);
    }
}
