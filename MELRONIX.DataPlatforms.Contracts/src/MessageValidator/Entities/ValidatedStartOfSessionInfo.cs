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
public class ValidatedStartOfSessionInfo : IValidatedMessageBlockInfo, ISessionLifeCycleMessage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedStartOfSessionInfo"/> class.
    /// </summary>
    /// <param name="startOfSessionBlockInfo">container of the packet info.</param>
    public ValidatedStartOfSessionInfo(StartOfSessionBlockInfo startOfSessionBlockInfo)
    {
        // Keys start at 1, leaving slot 0 of the serialized array as nil. Changing any number
        // breaks reading data already written.
        StartOfSessionBlockInfo = startOfSessionBlockInfo;
        // Same object as StartOfSessionBlockInfo. The pass-through properties read it live instead
        // of copying values.
        MessageBlockInfo = startOfSessionBlockInfo;
        // Local wall-clock time, not UTC, captured once.
        ValidateDateTime = DateTime.Now;
        // A snapshot taken at construction. Later changes on the block info do not show here.
        OffloadData = startOfSessionBlockInfo.OffloadData;
    }

    /// <summary>
    /// Gets the information of the packet.
    /// </summary>
    [Key(1)]
    public StartOfSessionBlockInfo StartOfSessionBlockInfo { get; }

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
    /// Buffer Id for static data loading sources.
    /// </summary>
    [Key(6)]
    public ulong DataBufferId => MessageBlockInfo.DataBufferId;

    /// <summary>
    /// the Id of this message as sequenced by the data loading libraries.
    /// For static data sources, this useful for ensuring packet order within a buffer.
    /// </summary>
    [Key(7)]
    public ulong MessageId => MessageBlockInfo.MessageId;

    /// <summary>
    /// Gets a value indicating whether consumers should not let the data leave the cloud/DC/network this software is running on.
    /// </summary>
    [Key(8)]
    public bool OffloadData { get; }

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
            // Both calls reach the one object behind the two properties. The block info's Dispose
            // must tolerate being called twice.
            StartOfSessionBlockInfo.Dispose();
            MessageBlockInfo.Dispose();
        }

        disposed = true;
    }
}
