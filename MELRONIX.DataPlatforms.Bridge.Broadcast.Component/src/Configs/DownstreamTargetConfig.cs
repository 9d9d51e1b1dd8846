namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Configs;

public abstract class DownstreamTargetConfig
{
    /// <summary>
    /// Optional; EffectiveName falls back to a name made from the target's address.
    /// </summary>
    public string? Name { get; set; }

    public string EffectiveName => string.IsNullOrWhiteSpace(Name) ? DefaultName : Name;

    public int QueueCapacity { get; set; } = 10000;

    /// <summary>
    /// Whether records of sessions in their offload phase are forwarded (true) or dropped (false).
    /// </summary>
    public bool OffloadProcessing { get; set; } = true;

    public RetryConfig Retry { get; set; } = new();

    protected abstract string DefaultName { get; }
}

public sealed class RetryConfig
{
    public int InitialDelayMs { get; set; } = 500;

    public int MaxDelayMs { get; set; } = 30000;

    public int JitterMs { get; set; } = 250;
}

public sealed class BrokerDownstreamTargetConfig : DownstreamTargetConfig
{
    public string BrokerUrl { get; set; } = string.Empty;

    public string Domain { get; set; } = string.Empty;

    public string Stream { get; set; } = string.Empty;

    protected override string DefaultName => $"broker:{Domain}/{Stream}";
}

public sealed class BridgeDownstreamTargetConfig : DownstreamTargetConfig
{
    public string Host { get; set; } = string.Empty;

    public int Port { get; set; }

    protected override string DefaultName => $"bridge:{Host}:{Port}";

    /// <summary>
    /// The bridge's RemoteDataFeed address, plain HTTP/2.
    /// </summary>
    public string ToAddress() => $"http://{Host}:{Port}";
}
