using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities.Infos;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated packet.
/// </summary>
[ExcludeFromCodeCoverage]
[MessagePackObject(false)]
public class ValidatedEventPacketInfo : IValidatedMessageBlockInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedEventPacketInfo"/> class.
    /// </summary>
    /// <param name="eventPacketInfo">container of the packet info.</param>
    /// <param name="eventDataProcessingContext">A collection of <see cref="ParameterCalcInfo"/>.</param>
    public ValidatedEventPacketInfo(EventPacketInfo eventPacketInfo, IEventDataProcessingContext eventDataProcessingContext)
    {
        // Keys start at 1, so slot 0 of the serialized array is nil. ProcessingContext takes key
        // 3, shifting the common fields one place later than in types without a context.
        EventPacketInfo = eventPacketInfo;
        // Same object as EventPacketInfo. DataSource, SessionKey and the ids are read from it on
        // each access.
        MessageBlockInfo = eventPacketInfo;
        // Held as given, by reference.
        ProcessingContext = eventDataProcessingContext;
        // Local time rather than UTC, taken once when this object is built.
        ValidateDateTime = DateTime.Now;
        // A snapshot of the packet's flag at construction.
        OffloadData = eventPacketInfo.OffloadData;
    }

    /// <summary>
    /// Gets the information of the packet.
    /// </summary>
    [Key(1)]
    public EventPacketInfo EventPacketInfo { get; }

    /// <summary>
    /// Metadata about the packet.
    /// </summary>
    [Key(2)]
    public IMessageBlockInfo MessageBlockInfo { get; }

    /// <summary>
    /// Extra context informatiomn.
    /// </summary>
    [Key(3)]
    public IEventDataProcessingContext ProcessingContext { get; }

    /// <summary>
    /// Time the data was validated.
    /// </summary>
    [Key(4)]
    public DateTime ValidateDateTime { get; }

    /// <summary>
    /// data source that sent this data.
    /// </summary>
    [Key(5)]
    public string DataSource => MessageBlockInfo.DataSource;

    /// <summary>
    /// session key this data belongs to.
    /// </summary>
    [Key(6)]
    public string SessionKey => MessageBlockInfo.SessionKey;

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

    /// <summary>
    /// Gets a value indicating whether consumers should not let the data leave the cloud/DC/network this software is running on.
    /// </summary>
    [Key(9)]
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
            // Both lines reach the one object behind EventPacketInfo and MessageBlockInfo, so its
            // Dispose has to accept being called twice.
            EventPacketInfo.Dispose();
            MessageBlockInfo.Dispose();
        }

        disposed = true;
    }
}
