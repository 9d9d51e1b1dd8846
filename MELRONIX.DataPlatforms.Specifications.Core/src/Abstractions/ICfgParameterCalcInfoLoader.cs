/*
 * Contract that returns a read-only list of ParameterCalcInfo entries for a string pgvId.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface ICfgParameterCalcInfoLoader
    {
        IReadOnlyList<ParameterCalcInfo> Get(string pgvId);
    }
}
