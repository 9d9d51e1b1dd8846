/*
 * Declares the settings for choosing a stream: an automatic-selection flag plus app-name-to-stream
 * mappings.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Configs;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;

internal interface IDataSourceStreamSelectionConfig
{
    bool Auto { get; }
    
    IReadOnlyList<AppGroupToStreamMapping> Mappings { get; }
}
