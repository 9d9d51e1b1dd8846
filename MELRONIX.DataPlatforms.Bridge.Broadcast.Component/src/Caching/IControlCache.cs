using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;

/// <summary>
/// The current control state: the source's initialise and licence, and for each open session its
/// start, identifier, details and associations, as the records they came in.
/// </summary>
public interface IControlCache
{
    int ActiveSessionCount { get; }

    /// <summary>
    /// The lowest GSN the cache holds, long.MaxValue when it holds nothing.
    /// </summary>
    long LowestGsn { get; }

    /// <summary>
    /// Takes a control record in; a data record is ignored.
    /// </summary>
    void Apply(WalRecord record);

    /// <summary>
    /// The held records in GSN order, as a bridge that connects late must get them first.
    /// </summary>
    IReadOnlyList<WalRecord> Snapshot();
}

public interface IControlCacheRehydrator
{
    /// <summary>
    /// Rebuilds the cache from the control log; returns the number of records read.
    /// </summary>
    int Rehydrate();
}
