/*
 * Declares the contract that maps an app-based packet to its data source, stream and session key.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;

internal interface IDataSourceStreamSelector
{
    StreamSelectionResult Select(IAppBasedPacketDto dto);

}
