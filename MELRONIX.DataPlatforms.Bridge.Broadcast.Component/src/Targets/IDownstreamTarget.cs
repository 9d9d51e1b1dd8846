using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;

/// <summary>
/// A destination the relay forwards its log to.
/// </summary>
public interface IDownstreamTarget
{
    string Name { get; }

    /// <summary>
    /// The last GSN sent to the target; the log below it may be dropped.
    /// </summary>
    long CursorGsn { get; }

    void Start();

    void Stop();

    /// <summary>
    /// Takes a record just sequenced.
    /// </summary>
    void Enqueue(WalRecord record);
}
