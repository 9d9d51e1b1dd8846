using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Sequencing;

public interface ISequencer
{
    /// <summary>
    /// The last GSN given out.
    /// </summary>
    long LastGsn { get; }

    /// <summary>
    /// Gives the message the next GSN, keeps it in the log and hands it on; returns the record.
    /// </summary>
    WalRecord Sequence(FeedMessageType type, string sessionKey, bool offload, byte[] payload);
}
