using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated PeriodicTelemetryPacketInfo packet.
/// </summary>
[ExcludeFromCodeCoverage]
[MessagePackObject(false)]
public class ValidatedPeriodicPacketInfo : IValidatedMessageBlockInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedPeriodicPacketInfo"/> class.
    /// </summary>
    /// <param name="periodicTelemetryPacketInfo">container of the packet info.</param>
    /// <param name="processingContext">container of the packet info.</param>
    public ValidatedPeriodicPacketInfo(
        PeriodicTelemetryPacketInfo periodicTelemetryPacketInfo,
        ISampleDataProcessingContext processingContext)
    {
        // Set from the same argument as PeriodicTelemetryPacketInfo, so both name one object.
        // DataSource, SessionKey and the ids read from it live.
        MessageBlockInfo = periodicTelemetryPacketInfo;
        PeriodicTelemetryPacketInfo = periodicTelemetryPacketInfo;
        // The processing context is held by reference as given.
        ProcessingContext = processingContext;
        // Local wall-clock time, not UTC, taken once when this object is built.
        ValidateDateTime = DateTime.Now;
        // A snapshot of the packet's flag at construction.
        OffloadData = periodicTelemetryPacketInfo.OffloadData;
    }

    /// <inheritdoc/>
    public IMessageBlockInfo MessageBlockInfo { get; }

    /// <summary>
    /// Gets the information of the packet.
    /// </summary>
    public PeriodicTelemetryPacketInfo PeriodicTelemetryPacketInfo { get; }

    /// <summary>
    /// Gets the context containing the validated parameter list.
    /// </summary>
    public ISampleDataProcessingContext ProcessingContext { get; }

    /// <inheritdoc/>
    public DateTime ValidateDateTime { get; }

    /// <inheritdoc/>
    public string DataSource => MessageBlockInfo.DataSource;

    /// <inheritdoc/>
    public string SessionKey => MessageBlockInfo.SessionKey;

    /// <inheritdoc/>
    public ulong DataBufferId => MessageBlockInfo.DataBufferId;

    /// <inheritdoc/>
    public ulong MessageId => MessageBlockInfo.MessageId;

    /// <summary>
    /// Gets a value indicating whether consumers should not let the data leave the cloud/DC/network this software is running on.
    /// </summary>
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
            // The same object is disposed on both lines. PeriodicTelemetryPacketInfo's Dispose
            // must allow a repeat call.
            MessageBlockInfo.Dispose();
            PeriodicTelemetryPacketInfo.Dispose();
        }

        disposed = true;
    }
}
