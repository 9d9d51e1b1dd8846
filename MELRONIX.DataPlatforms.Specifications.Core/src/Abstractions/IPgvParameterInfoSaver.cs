/*
 * Contract that stores a read-only list of PgvParameterInfo entries and returns nothing.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface IPgvParameterInfoSaver
    {
        void Save(IReadOnlyList<PgvParameterInfo> pgvParameterInfos);
    }
}
