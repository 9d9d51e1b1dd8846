/*
 * Contract that takes a string pgvId and returns a read-only list of ParameterCalcInfo.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface ICfgParameterCalcInfoSaver
    {
        IReadOnlyList<ParameterCalcInfo> Save(string pgvId);
    }
}
