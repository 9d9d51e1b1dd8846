using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Routing;

/// <summary>
/// The sequencer calls this under its lock, once per record, in GSN order.
/// </summary>
public interface IMessageRouter
{
    void Route(WalRecord record);
}
