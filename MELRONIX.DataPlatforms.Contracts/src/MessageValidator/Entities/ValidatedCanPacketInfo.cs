using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated CAN packet.
/// </summary>
[ExcludeFromCodeCoverage]
[MessagePackObject(false)]
public class ValidatedCanPacketInfo : IValidatedMessageBlockInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedCanPacketInfo"/> class.
    /// </summary>
    /// <param name="canPacketInfo">container of the packet info.</param>
    public ValidatedCanPacketInfo(CanTelemetryPacketInfo canPacketInfo)
    {
        // Key numbers start at 1, so slot 0 of the serialized array is written as nil. Renumbering
        // breaks reading data already written.
        CanPacketInfo = canPacketInfo;
        // Set from the same argument as CanPacketInfo, so both name one object. DataSource and the
        // ids read from it on every access.
        MessageBlockInfo = canPacketInfo;
        // Local wall-clock time, not UTC, taken once when this object is built.
        ValidateDateTime = DateTime.Now;
        // Copied once here, unlike DataSource and the ids, which are read live from
        // MessageBlockInfo.
        OffloadData = canPacketInfo.OffloadData;
    }

    /// <summary>
    /// Gets the information of the packet.
    /// </summary>
    [Key(1)]
    public CanTelemetryPacketInfo CanPacketInfo { get; }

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
            // MessageBlockInfo and CanPacketInfo are the same object, so it gets Dispose twice.
            // Its type's Dispose has to accept a repeated call.
            MessageBlockInfo.Dispose();
            CanPacketInfo.Dispose();
        }

        disposed = true;
    }
}
