namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

/// <summary>
/// A consumer route: maps a logical route name to a concrete Kafka topic, the
/// auto.offset.reset mode (and start offset when it is <c>fromOffset</c>),
/// and an optional explicit partition.
/// </summary>
public class ConsumerRouteFileConfig
{
    public string Name { get; set; } = string.Empty;

    public string Topic { get; set; } = string.Empty;

    /// <summary>
    /// Read case-insensitively, with Earliest and fromOffset/from_offset recognised; any other text
    /// means Latest.
    /// </summary>
    public string AutoOffsetReset { get; set; } = "Latest";

    /// <summary>
    /// Used only when the mode is fromOffset.
    /// </summary>
    public long? FromOffset { get; set; }

    public int? Partition { get; set; }
}
