using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated RowTelemetryPacketInfo packet.
/// </summary>
[ExcludeFromCodeCoverage]
[MessagePackObject(false)]
public class ValidatedRowPacketInfo : IValidatedMessageBlockInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedRowPacketInfo"/> class.
    /// </summary>
    /// <param name="rowTelemetryPacketInfo">container of the packet info.</param>
    /// <param name="processingContext">container of the packet info.</param>
    public ValidatedRowPacketInfo(
        RowTelemetryPacketInfo rowTelemetryPacketInfo,
        ISampleDataProcessingContext processingContext)
    {
        // Same object as RowTelemetryPacketInfo. DataSource, SessionKey and the ids are read from
        // it on each access. Keys start at 1, so slot 0 is nil.
        MessageBlockInfo = rowTelemetryPacketInfo;
        RowTelemetryPacketInfo = rowTelemetryPacketInfo;
        // The context is disposed with this object, so passing one instance to several packets
        // ends it for all of them when the first is disposed.
        ProcessingContext = processingContext;
        // Local time rather than UTC, fixed at construction.
        ValidateDateTime = DateTime.Now;
        // Copied once here, unlike the pass-through ids.
        OffloadData = rowTelemetryPacketInfo.OffloadData;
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
    public RowTelemetryPacketInfo RowTelemetryPacketInfo { get; }

    /// <summary>
    /// Gets the context containing the validated parameter list.
    /// </summary>
    [Key(3)]
    public ISampleDataProcessingContext ProcessingContext { get; }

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
            // The first two lines dispose one object twice, so its Dispose has to accept a repeat.
            // The context is released last.
            MessageBlockInfo.Dispose();
            RowTelemetryPacketInfo.Dispose();
            ProcessingContext.Dispose();
        }

        disposed = true;
    }
}
