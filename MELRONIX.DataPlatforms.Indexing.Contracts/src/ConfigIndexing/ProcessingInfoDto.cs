/*
 * Holds an optional aggregate plus the config and Pgv files found; both lists default to empty
 * arrays, while Aggregate defaults to null.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.ConfigIndexing;

public class ProcessingInfoDto
{
    public ProcessingAggregateInfoDto? Aggregate { get; set; }
    public IReadOnlyList<CfgFileDto> FoundCfgInfos { get; set; } = Array.Empty<CfgFileDto>();
    public IReadOnlyList<PgvFileDto> FoundPgvInfos { get; set; } = Array.Empty<PgvFileDto>();
}
