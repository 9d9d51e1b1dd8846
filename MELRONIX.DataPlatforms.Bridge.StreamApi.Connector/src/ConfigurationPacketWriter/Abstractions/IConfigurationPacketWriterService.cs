namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions
{
    /// <summary>
    /// Writes a session's configuration packets once the session has started and its configuration has
    /// been processed with its RDA; it works from the events it subscribes to, so it has no members.
    /// </summary>
    public interface IConfigurationPacketWriterService
    {
    }
}
