namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// Consumer connection: servers, group, where to start reading (fromOffset only for FromOffset) and the other
/// librdkafka properties by key.
/// </summary>
public class KafkaListeningConfig(
    string bootstrapServers,
    string groupId,
    AutoOffsetResetMode autoOffsetReset,
    long? fromOffset,
    IReadOnlyDictionary<string, string> properties)
{
    public string BootstrapServers { get; } = bootstrapServers;

    public string GroupId { get; } = groupId;

    public AutoOffsetResetMode AutoOffsetReset { get; } = autoOffsetReset;

    public long? FromOffset { get; } = fromOffset;

    public IReadOnlyDictionary<string, string> Properties { get; } = properties;

    public KafkaListeningConfig WithProperties(IReadOnlyDictionary<string, string> properties) =>
        new(BootstrapServers, GroupId, AutoOffsetReset, FromOffset, properties);
}
