namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

/// <summary>
/// Marks a log as the control log; every call passes straight to the wrapped log.
/// </summary>
public sealed class ControlWriteAheadLog : IControlWriteAheadLog
{
    private readonly IWriteAheadLog log;

    public ControlWriteAheadLog(IWriteAheadLog log)
    {
        this.log = log;
    }

    public long HeadGsn => log.HeadGsn;

    public long TailGsn => log.TailGsn;

    public void Append(WalRecord record) => log.Append(record);

    public void Flush() => log.Flush();

    public IEnumerable<WalRecord> ReadFrom(long gsn) => log.ReadFrom(gsn);

    public int TruncateBefore(long gsn) => log.TruncateBefore(gsn);

    public void Dispose() => log.Dispose();
}
