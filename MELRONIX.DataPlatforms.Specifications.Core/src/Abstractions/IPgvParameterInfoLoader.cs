/*
 * Contract that returns a read-only list of PgvParameterInfo entries for a string pgvId, the same
 * list type that IPgvParameterInfoSaver.Save accepts.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface IPgvParameterInfoLoader
    {
        IReadOnlyList<PgvParameterInfo> Get(string pgvId);
    }
}
