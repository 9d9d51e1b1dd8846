using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;

/// <summary>
/// Writes the log to a stream of a broker domain through the Stream API client.
/// </summary>
public sealed class BrokerTarget : DownstreamTarget
{
    private readonly BrokerTargetOptions options;

    public BrokerTarget(BrokerTargetOptions options)
        : base(options)
    {
        this.options = options;
    }

    protected override Task ConnectAsync(CancellationToken token)
    {
        options.Client.Connect();
        return Task.CompletedTask;
    }

    protected override Task SendAsync(WalRecord record, CancellationToken token)
    {
        options.Client.Write(record);
        return Task.CompletedTask;
    }

    protected override void Disconnect() => options.Client.Disconnect();
}
