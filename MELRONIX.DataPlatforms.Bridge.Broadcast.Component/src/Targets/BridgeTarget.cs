using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;

/// <summary>
/// Forwards the log to a bridge's RemoteDataFeed service, each record as the call it came in as.
/// On each connection the bridge first gets the source's Initialise/InitialiseLicence handshake
/// that lies before its cursor; a bridge that connects late, its cursor below the log's tail, then
/// gets the control state the log no longer holds from the control cache.
/// </summary>
public sealed class BridgeTarget : DownstreamTarget
{
    private readonly BridgeTargetOptions options;

    public BridgeTarget(BridgeTargetOptions options)
        : base(options)
    {
        this.options = options;
    }

    protected override bool Pending => options.Client.Pending;

    protected override async Task ConnectAsync(CancellationToken token)
    {
        await options.Client.ConnectAsync(token);
        var cursor = CursorGsn;
        var tail = Wal.TailGsn;
        var cached = options.ControlCache.Snapshot();
        var first = new[]
            {
                options.LicenceCoordinator.Initialise ?? cached.FirstOrDefault(record => record.Type == FeedMessageType.Initialise),
                options.LicenceCoordinator.Licence ?? cached.FirstOrDefault(record => record.Type == FeedMessageType.InitialiseLicence),
            }
            .OfType<WalRecord>()
            .Where(record => record.Gsn <= cursor)
            .ToList();
        if (cursor + 1 < tail)
        {
            first.AddRange(cached.Where(record => record.Gsn < tail && first.All(held => held.Gsn != record.Gsn)));
            options.Logger.Info($"Target {Name} is late (cursor {cursor}, log tail {tail}): the open sessions' control state goes first.");
        }

        foreach (var record in first.OrderBy(record => record.Gsn))
        {
            await options.Client.SendAsync(record, token);
        }
    }

    protected override Task SendAsync(WalRecord record, CancellationToken token) => options.Client.SendAsync(record, token);

    protected override Task FlushAsync(CancellationToken token) => options.Client.CompleteAsync(token);

    protected override void Disconnect() => options.Client.Disconnect();
}
