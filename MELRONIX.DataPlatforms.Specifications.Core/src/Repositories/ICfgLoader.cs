/*
 * Contract that returns a CfgResultInfo for a uint id and exposes an event carrying
 * PgvFailedProcessingEventArgs when processing fails.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Repositories
{
    public interface ICfgLoader
    {
        event EventHandler<PgvFailedProcessingEventArgs> PgvProcessingFailed;

        CfgResultInfo Get(uint id);
    }
}
