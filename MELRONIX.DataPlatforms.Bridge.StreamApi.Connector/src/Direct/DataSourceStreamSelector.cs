using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct;

/// <summary>
/// Writes a packet to the stream mapped to its application; without a mapping, to a stream named after
/// the application when Auto is set, else to the data source's main stream.
/// </summary>
internal sealed class DataSourceStreamSelector : IDataSourceStreamSelector
{
    /// <summary>
    /// The main stream of a data source has no name.
    /// </summary>
    internal const string MainStream = "";

    private readonly IDataSourceStreamSelectionConfig config;

    public DataSourceStreamSelector(IDataSourceStreamSelectionConfig config)
    {
        this.config = config;
    }

    public StreamSelectionResult Select(IAppBasedPacketDto dto)
    {
        var mapping = config.Mappings.FirstOrDefault(m => m.AppName == dto.AppName);
        var stream = mapping?.Stream ?? (config.Auto ? dto.AppName : MainStream);
        return new StreamSelectionResult(dto.DataSource, stream, dto.SessionKey);
    }
}
