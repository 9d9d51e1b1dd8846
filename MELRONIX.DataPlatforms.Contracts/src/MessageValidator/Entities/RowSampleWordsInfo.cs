using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated row packet.
/// </summary>
[ExcludeFromCodeCoverage]
public class RowSampleWordsInfo : IDisposable
{
    /// <summary>
    /// Collection of row samples with word references.
    /// </summary>
    public readonly IReadOnlyList<RowSampleWords> RowSampleWords;

    /// <summary>
    /// Time key of the time-of-day, in nanoseconds past <see cref="TimestampBaseEpoch"/>, of the packet.
    /// </summary>
    public readonly ulong TimeStamp;

    /// <summary>
    /// Gets ID of the buffer sent to the data platform by a static data loading source.
    /// </summary>
    public readonly ulong DataBufferId;

    /// <summary>
    /// Gets the ID of the message that contains this packet.
    /// </summary>
    public readonly ulong MessageId;

    /// <summary>
    /// session key this data belongs to.
    /// </summary>
    public readonly string SessionKey;

    /// <summary>
    /// data source that sent this data.
    /// </summary>
    public readonly string DataSource;

    /// <summary>
    /// Base epoch used for the time-of-day timestamp.
    /// </summary>
    public readonly DateTimeOffset TimestampBaseEpoch;

    /// <summary>
    /// Whether the block these rows came from is offloaded data; handed on to the packets made from them.
    /// </summary>
    public readonly bool OffloadData;

    /// <summary>
    /// Initializes a new instance of the <see cref="RowSampleWordsInfo"/> class.
    /// </summary>
    /// <param name="rowSampleWords">collection of row samples with words referencing the buffer.</param>
    /// <param name="timeStamp">time stamp of the packet being validated.</param>
    /// <param name="dataSource">data source that the data came from.</param>
    /// <param name="sessionKey">session of the data.</param>
    /// <param name="timestampBaseEpoch">base epoch for the time - of - day timestamp.</param>
    /// <param name="dataBufferId">buffer id if this data came from a static data loading source.</param>
    /// <param name="messageId">if of the message this packet came in.</param>
    public RowSampleWordsInfo(IReadOnlyList<RowSampleWords> rowSampleWords, ulong timeStamp, string dataSource, string sessionKey, DateTimeOffset timestampBaseEpoch, ulong dataBufferId, ulong messageId, bool offloadData)
    {
        // Values are stored as given, with no checks. The row list is held by reference, and its
        // rows are disposed with this object.
        SessionKey = sessionKey;
        DataSource = dataSource;
        TimestampBaseEpoch = timestampBaseEpoch;
        DataBufferId = dataBufferId;
        MessageId = messageId;
        RowSampleWords = rowSampleWords;
        // Nanoseconds past TimestampBaseEpoch. For example, 1,500,000,000 falls 1.5 s after that
        // epoch.
        TimeStamp = timeStamp;
        OffloadData = offloadData;
    }

    /// <summary>
    /// Set once Dispose has run, so the rows are not walked a second time by this instance.
    /// </summary>
    private bool disposed;

    /// <inheritdoc/>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose of the object.
    /// </summary>
    /// <param name="disposing">pass true to dispose.</param>
    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        if (disposing)
        {
            // Each row disposes its own words in turn. A row already disposed returns early
            // through its own flag. Any other holder of this list sees its rows disposed too.
            foreach (var item in RowSampleWords)
            {
                item.Dispose();
            }
        }

        disposed = true;
    }
}
