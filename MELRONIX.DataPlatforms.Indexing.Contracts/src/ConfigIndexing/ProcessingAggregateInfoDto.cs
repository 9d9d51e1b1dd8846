/*
 * Groups one config file with its associated Pgv files; both members start non-null and empty.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.ConfigIndexing;

public class ProcessingAggregateInfoDto
{
    public CfgFileDto CfgProcessingInfoDto { get; set; } = new();
    public List<PgvFileDto> AssociatePgvInfos { get; set; } = new();
}
