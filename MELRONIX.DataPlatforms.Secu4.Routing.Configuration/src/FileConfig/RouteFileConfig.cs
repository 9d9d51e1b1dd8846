namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

/// <summary>
/// A publisher route: maps a logical route name to a concrete Kafka topic and an
/// optional explicit partition.
/// </summary>
public class RouteFileConfig
{
    public string Name { get; set; } = string.Empty;

    public string Topic { get; set; } = string.Empty;

    /// <summary>
    /// Null leaves partition choice to the producer.
    /// </summary>
    public int? Partition { get; set; }
}
