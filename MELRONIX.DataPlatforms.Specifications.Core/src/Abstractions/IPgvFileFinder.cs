/*
 * Internal contract that turns a PgvFindingOption into a string result and raises PgvFindingFailed
 * with PgvFailedProcessingEventArgs when finding fails.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    internal interface IPgvFileFinder
    {
        string Find(PgvFindingOption findingOption);

        event EventHandler<PgvFailedProcessingEventArgs> PgvFindingFailed;
    }
}
