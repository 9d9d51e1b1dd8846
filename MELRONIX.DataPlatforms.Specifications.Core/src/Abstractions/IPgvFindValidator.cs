/*
 * Internal check that returns a bool saying whether a PgvHeaderInfo satisfies a PgvFindingOption.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    internal interface IPgvFindValidator
    {
        bool Validate(PgvHeaderInfo pgvHeaderInfo, PgvFindingOption pgvFindingOption);
    }
}
