/*
 * Processing side that IEssentialsService combines with IEssentialsProvider; each call takes
 * either a config id or a Pgv finding option, plus a cancellation token.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.Specification;

/// <summary>
/// Interface to process essential information
/// </summary>
public interface IEssentialsProcessor
{
    void ProcessCfg(uint configId, CancellationToken cancellationToken);

    void ProcessPgv(PgvFindingOption findingOption, CancellationToken cancellationToken);
}
