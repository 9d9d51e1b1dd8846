using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated packet.
/// </summary>
[ExcludeFromCodeCoverage]
[MessagePackObject(false)]
public class ValidatedEndOfSessionInfo : IValidatedMessageBlockInfo, ISessionLifeCycleMessage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedEndOfSessionInfo"/> class.
    /// </summary>
    /// <param name="endOfSessionBlockInfo">container of the packet info.</param>
    public ValidatedEndOfSessionInfo(EndOfSessionBlockInfo endOfSessionBlockInfo)
    {
        // The key layout differs from the sibling types: OffloadData sits at 6, and DataBufferId
        // and MessageId at 7 and 8. Code reading these by position must follow this numbering.
        EndOfSessionBlockInfo = endOfSessionBlockInfo;
        // Same object as EndOfSessionBlockInfo. The pass-through properties read from it live, not
        // from copies.
        MessageBlockInfo = endOfSessionBlockInfo;
        // Local wall-clock time, not UTC, captured once.
        ValidateDateTime = DateTime.Now;
        // Copied at construction, so it keeps the value the block info had at that moment.
        OffloadData = endOfSessionBlockInfo.OffloadData;
    }

    /// <summary>
    /// Gets the information of the packet.
    /// </summary>
    [Key(1)]
    public EndOfSessionBlockInfo EndOfSessionBlockInfo { get; }

    /// <summary>
    /// Metadata about the packet.
    /// </summary>
    [Key(2)]
    public IMessageBlockInfo MessageBlockInfo { get; }

    /// <summary>
    /// Time the data was validated.
    /// </summary>
    [Key(3)]
    public DateTime ValidateDateTime { get; }

    /// <summary>
    /// data source that sent this data.
    /// </summary>
    [Key(4)]
    public string DataSource => MessageBlockInfo.DataSource;

    /// <summary>
    /// session key this data belongs to.
    /// </summary>
    [Key(5)]
    public string SessionKey => MessageBlockInfo.SessionKey;

    /// <summary>
    /// Gets a value indicating whether consumers should not let the data leave the cloud/DC/network this software is running on.
    /// </summary>
    [Key(6)]
    public bool OffloadData { get; }

    /// <summary>
    /// Buffer Id for static data loading sources.
    /// </summary>
    [Key(7)]
    public ulong DataBufferId => MessageBlockInfo.DataBufferId;

    /// <summary>
    /// the Id of this message as sequenced by the data loading libraries.
    /// For static data sources, this useful for ensuring packet order within a buffer.
    /// </summary>
    [Key(8)]
    public ulong MessageId => MessageBlockInfo.MessageId;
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
            // The same object is disposed on both lines, because the two properties share one
            // reference. Its Dispose must allow a repeat.
            EndOfSessionBlockInfo.Dispose();
            MessageBlockInfo.Dispose();
        }

        disposed = true;
    }
}
