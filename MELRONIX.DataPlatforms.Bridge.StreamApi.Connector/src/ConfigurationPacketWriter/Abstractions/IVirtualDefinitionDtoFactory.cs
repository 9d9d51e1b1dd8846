/*
 * Declares a factory returning parameter definition DTOs, the same element type the parameter
 * factory returns, derived from configuration result info.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions
{
    public interface IVirtualDefinitionDtoFactory
    {
        IEnumerable<ParameterDefinitionDto> CreateVirtualDefinitions(ICfgResultInfo configInfo);
    }
}
