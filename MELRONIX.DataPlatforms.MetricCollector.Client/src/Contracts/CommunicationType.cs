namespace MELRONIX.DataPlatforms.MetricCollector.Contracts;

/// <summary>
/// The transports the collector publisher can be built on.
/// </summary>
public enum CommunicationType
{
    Nats,
    NetMq
}
