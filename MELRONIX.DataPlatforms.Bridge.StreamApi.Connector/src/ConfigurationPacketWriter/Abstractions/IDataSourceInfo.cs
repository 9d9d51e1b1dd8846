/*
 * Exposes the session key and data source name as read-only properties.
 */
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions
{
    public interface IDataSourceInfo
    {
        string SessionKey { get; }
        string DataSource { get; }
    }
}
