/*
 * Holds immutable stream-selection settings, where omitting the mappings yields an empty list
 * instead of null.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Configs;

internal sealed class DataSourceStreamSelectionConfig : IDataSourceStreamSelectionConfig
{
    public DataSourceStreamSelectionConfig(
        bool auto,
        IReadOnlyList<AppGroupToStreamMapping>? mappings = null)
    {
        Auto = auto;
        // Readers can enumerate Mappings without a null check, because null or an omitted argument
        // becomes a shared empty array.
        Mappings = mappings ?? Array.Empty<AppGroupToStreamMapping>();
    }

    public bool Auto { get; }

    public IReadOnlyList<AppGroupToStreamMapping> Mappings { get; }
}
