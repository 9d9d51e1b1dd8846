namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

public interface IWriteAheadLog : IDisposable
{
    /// <summary>
    /// The highest GSN written, 0 when nothing was ever written.
    /// </summary>
    long HeadGsn { get; }

    /// <summary>
    /// The lowest GSN still kept, 0 when the log is empty.
    /// </summary>
    long TailGsn { get; }

    /// <summary>
    /// Appends a record; its GSN must be above HeadGsn.
    /// </summary>
    void Append(WalRecord record);

    void Flush();

    /// <summary>
    /// The kept records from the given GSN up to the head at the time of the call, in GSN order.
    /// </summary>
    IEnumerable<WalRecord> ReadFrom(long gsn);

    /// <summary>
    /// Drops the segments whose records all lie below the given GSN; the segment written to stays.
    /// Returns the number of segments dropped.
    /// </summary>
    int TruncateBefore(long gsn);
}

/// <summary>
/// The log of control messages only, kept apart from the data log.
/// </summary>
public interface IControlWriteAheadLog : IWriteAheadLog
{
}
