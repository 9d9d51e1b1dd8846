/*
 * Processing context for sample data that carries a read-only list of parameter calc infos.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator;

public interface ISampleDataProcessingContext : IProcessingContext
{
    IReadOnlyList<ParameterCalcInfo> ParameterCalcInfos { get; }
}
