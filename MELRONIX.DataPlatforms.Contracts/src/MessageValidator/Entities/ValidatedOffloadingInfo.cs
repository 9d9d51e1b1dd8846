using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated OffloadingInfoBlockInfo packet.
/// </summary>
[ExcludeFromCodeCoverage]
[MessagePackObject(false)]
public class ValidatedOffloadingInfo : IValidatedMessageBlockInfo, IOffloadingLifeCycleMessage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedOffloadingInfo"/> class.
    /// </summary>
    /// <param name="offloadingInfoBlockInfo">container of the packet info.</param>
    public ValidatedOffloadingInfo(OffloadingInfoBlockInfo offloadingInfoBlockInfo)
    {
        // Keys run from 1 to 10, so slot 0 is nil. The lifecycle fields take keys 9 and 10, after
        // the common fields.
        OffloadingInfoBlockInfo = offloadingInfoBlockInfo;
        // Same object as OffloadingInfoBlockInfo. The pass-through properties read it on each
        // access.
        MessageBlockInfo = offloadingInfoBlockInfo;
        // Local time rather than UTC, captured once.
        ValidateDateTime = DateTime.Now;
        // OffloadData, OffloadingInfoType and Progress are copied once from the block info. Later
        // changes there do not reach these properties.
        OffloadData = offloadingInfoBlockInfo.OffloadData;
        OffloadingInfoType = offloadingInfoBlockInfo.OffloadingInfoType;
        // Held as a byte, so Progress ranges from 0 to 255.
        Progress = offloadingInfoBlockInfo.Progress;
    }

    /// <summary>
    /// Gets the information of the packet.
    /// </summary>
    [Key(1)]
    public OffloadingInfoBlockInfo OffloadingInfoBlockInfo { get; }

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

    #region IOffloadingLifeCycleMessage Properties

    /// <summary>
    /// The type of <see cref="IOffloadingLifeCycleMessage"/> this is.
    /// </summary>
    [Key(9)]
    public OffloadingInfoType OffloadingInfoType { get; }

    /// <summary>
    /// Identifying progress Id.
    /// </summary>
    [Key(10)]
    public byte Progress { get; }

    #endregion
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
            // Both lines reach one object, because both properties were set from the same
            // argument. The block info's Dispose has to accept the second call.
            OffloadingInfoBlockInfo.Dispose();
            MessageBlockInfo.Dispose();
        }

        disposed = true;
    }
}
