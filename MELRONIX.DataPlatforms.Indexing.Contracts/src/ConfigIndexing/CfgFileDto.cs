/*
 * Carries one config file's path and its numeric id; FilePath starts empty.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.ConfigIndexing;

public class CfgFileDto
{
    public string FilePath { get; set; } = "";
    public ulong ConfigId { get; set; }
}
