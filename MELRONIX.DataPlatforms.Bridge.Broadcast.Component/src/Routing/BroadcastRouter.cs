using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Routing;

/// <summary>
/// Hands every record to every target, in the targets' configuration order.
/// </summary>
public sealed class BroadcastRouter : IMessageRouter
{
    private readonly IReadOnlyList<IDownstreamTarget> targets;

    public BroadcastRouter(IReadOnlyList<IDownstreamTarget> targets)
    {
        this.targets = targets;
    }

    public void Route(WalRecord record)
    {
        foreach (var target in targets)
        {
            target.Enqueue(record);
        }
    }
}
