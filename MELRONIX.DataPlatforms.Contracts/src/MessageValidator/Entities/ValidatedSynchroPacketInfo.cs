using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated SynchroTelemetryPacketInfo packet.
/// </summary>
[ExcludeFromCodeCoverage]
[MessagePackObject(false)]
public class ValidatedSynchroPacketInfo : IValidatedMessageBlockInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedSynchroPacketInfo"/> class.
    /// </summary>
    /// <param name="synchroTelemetryPacketInfo">container of the packet info.</param>
    /// <param name="processingContext">container of the packet info.</param>
    public ValidatedSynchroPacketInfo(
        SynchroTelemetryPacketInfo synchroTelemetryPacketInfo,
        ISynchroDataProcessingContext processingContext)
    {
        // Set from the same argument as SynchroTelemetryPacketInfo, so both name one object. Keys
        // start at 1, so slot 0 is nil.
        MessageBlockInfo = synchroTelemetryPacketInfo;
        SynchroTelemetryPacketInfo = synchroTelemetryPacketInfo;
        // The context is disposed with this object. One context shared by several packets ends for
        // all of them when the first packet is disposed.
        ProcessingContext = processingContext;
        // Local time rather than UTC, taken once when this object is built.
        ValidateDateTime = DateTime.Now;
        // Copied at construction. DataSource, SessionKey and the ids instead read MessageBlockInfo
        // on each access.
        OffloadData = synchroTelemetryPacketInfo.OffloadData;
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
    public SynchroTelemetryPacketInfo SynchroTelemetryPacketInfo { get; }

    /// <summary>
    /// Gets the context containing the validated synchro parameter.
    /// </summary>
    [Key(3)]
    public ISynchroDataProcessingContext ProcessingContext { get; }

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
            // The first two lines dispose one object twice, so its Dispose must allow a repeat.
            // The processing context is released after the packet info.
            MessageBlockInfo.Dispose();
            SynchroTelemetryPacketInfo.Dispose();
            ProcessingContext.Dispose();
        }

        disposed = true;
    }
}
