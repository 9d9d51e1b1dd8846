using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities.Infos;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated LapPacketInfo packet.
/// </summary>
[ExcludeFromCodeCoverage]
[MessagePackObject(false)]
public class ValidatedLapPacketInfo : IValidatedMessageBlockInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedLapPacketInfo"/> class.
    /// </summary>
    /// <param name="lapPacketInfo">container of the packet info.</param>
    public ValidatedLapPacketInfo(LapPacketInfo lapPacketInfo)
    {
        // MessageBlockInfo takes key 1 and LapPacketInfo key 2, the reverse of several sibling
        // types. Readers by position must follow this order. Slot 0 is written as nil.
        MessageBlockInfo = lapPacketInfo;
        // Set from the same argument as MessageBlockInfo, so both properties refer to one object.
        LapPacketInfo = lapPacketInfo;
        // Local wall-clock time, not UTC, fixed at construction.
        ValidateDateTime = DateTime.Now;
        // Copied here. DataSource, SessionKey and the ids instead read MessageBlockInfo live.
        OffloadData = lapPacketInfo.OffloadData;
    }

    /// <summary>
    /// Metadata about the packet.
    /// </summary>
    [Key(1)]
    public IMessageBlockInfo MessageBlockInfo { get; }

    /// <summary>
    /// Gets the information of the packet.
    /// </summary>
    [Key(2)]
    public LapPacketInfo LapPacketInfo { get; }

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
            // The same object is disposed on both lines. LapPacketInfo's Dispose must allow a
            // repeat call.
            MessageBlockInfo.Dispose();
            LapPacketInfo.Dispose();
        }

        disposed = true;
    }
}
