using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;

public sealed class ControlCache : IControlCache
{
    private readonly object sync = new();
    private readonly Dictionary<string, List<WalRecord>> sessions = new();
    private WalRecord? initialise;
    private WalRecord? licence;

    public int ActiveSessionCount
    {
        get { lock (sync) return sessions.Count; }
    }

    /// <summary>
    /// Built from a full snapshot, so each read copies and sorts every held record.
    /// </summary>
    public long LowestGsn
    {
        get
        {
            var records = Snapshot();
            return records.Count == 0 ? long.MaxValue : records[0].Gsn;
        }
    }

    public void Apply(WalRecord record)
    {
        lock (sync)
        {
            // Data records, and any type not listed, leave the cache unchanged.
            switch (record.Type)
            {
                case FeedMessageType.Initialise:
                    // Each handshake keeps only its latest record.
                    initialise = record;
                    break;
                case FeedMessageType.InitialiseLicence:
                    licence = record;
                    break;
                case FeedMessageType.InitialiseSession:
                    // A session started again under the same key begins from a clean state.
                    sessions[record.SessionKey] = new List<WalRecord> { record };
                    break;
                case FeedMessageType.CloseSession:
                    // Drops all of the session's records; an unknown key is ignored.
                    sessions.Remove(record.SessionKey);
                    break;
                case FeedMessageType.UpdateSessionIdentifier:
                    // Only the latest identifier counts.
                    var session = sessions.GetValueOrDefault(record.SessionKey);
                    session?.RemoveAll(held => held.Type == FeedMessageType.UpdateSessionIdentifier);
                    session?.Add(record);
                    break;
                case FeedMessageType.UpdateSessionDetails:
                case FeedMessageType.AssociateSessions:
                    sessions.GetValueOrDefault(record.SessionKey)?.Add(record);
                    break;
            }
        }
    }

    public IReadOnlyList<WalRecord> Snapshot()
    {
        lock (sync)
        {
            // OfType drops a handshake not yet seen; the sort, not the concat order, decides the
            // final order.
            return new[] { initialise, licence }
                .OfType<WalRecord>()
                .Concat(sessions.Values.SelectMany(records => records))
                .OrderBy(record => record.Gsn)
                .ToList();
        }
    }
}
