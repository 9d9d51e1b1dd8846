using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated CoverageCursorBlock.
/// </summary>
[ExcludeFromCodeCoverage]
[MessagePackObject(false)]
public class ValidatedCoverageCursorInfo : IValidatedMessageBlockInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedCoverageCursorInfo"/> class.
    /// </summary>
    /// <param name="coverageCursorBlockInfo">container of the packet info.</param>
    public ValidatedCoverageCursorInfo(CoverageCursorBlockInfo coverageCursorBlockInfo)
    {
        // Key numbers start at 1, leaving slot 0 of the serialized array as nil. Changing any
        // number breaks reading data already written.
        CoverageCursorBlockInfo = coverageCursorBlockInfo;
        // Same object as CoverageCursorBlockInfo. The pass-through properties read DataSource,
        // SessionKey and the ids from it on each access.
        MessageBlockInfo = coverageCursorBlockInfo;
        // Local time rather than UTC, fixed at construction.
        ValidateDateTime = DateTime.Now;
        // A snapshot taken here. Later changes on the block info are not reflected in this flag.
        OffloadData = coverageCursorBlockInfo.OffloadData;
    }

    /// <summary>
    /// Gets the information of the packet.
    /// </summary>
    [Key(1)]
    public CoverageCursorBlockInfo CoverageCursorBlockInfo { get; }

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
            // Both calls reach one object, since both properties were set from the same argument.
            // The block info's Dispose has to tolerate the second call.
            CoverageCursorBlockInfo.Dispose();
            MessageBlockInfo.Dispose();
        }

        disposed = true;
    }
}
