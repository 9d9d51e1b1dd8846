/*
 * Declares a factory that combines configuration result info with data source info, meaning
 * session key and data source, into one configuration packet DTO.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions
{
    public interface IConfigurationDtoFactory
    {
        ConfigurationPacketDto Create(ICfgResultInfo configInfo, IDataSourceInfo dataSourceInfo);
    }
}
