/*
 * Contract that returns a System.IO FileInfo for a string pgvId.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface IPgvFileInfoProvider
    {
        FileInfo Provide(string pgvId);
    }
}
