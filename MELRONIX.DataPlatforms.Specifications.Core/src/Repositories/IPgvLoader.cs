/*
 * Contract that returns a PgvResultInfo for the PgvFindingOption it is given.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Repositories
{
    public interface IPgvLoader
    {
        PgvResultInfo Get(PgvFindingOption findingOption);
    }
}
