/*
 * Carries one Pgv file's path with its 16-bit app id and app version.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.ConfigIndexing;

public class PgvFileDto
{
    public ushort AppId { get; set; }
    public ushort AppVersion { get; set; }
    public string FilePath { get; set; } = "";
}
