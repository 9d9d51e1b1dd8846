/*
 * Reports offloading progress for a session and buffer: an info type, a byte progress value and
 * the data source's offset from UTC. It implements IOffloadingLifeCycleMessage alongside
 * IMessageBlockInfo and has no auxiliary data. MessagePack keys run 1 to 10.
 */
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
[MessagePackObject]
public class OffloadingInfoBlockInfo : IMessageBlockInfo, IOffloadingLifeCycleMessage
{
    private bool disposed;

    [Key(1)] public readonly PacketType PacketType;

    public OffloadingInfoBlockInfo(
        string dataSource,
        string sessionKey,
        OffloadingInfoType offloadingInfoType,
        byte progress,
        TimeSpan offsetFromUtc,
        ulong dataBufferId,
        ulong messageId
    )
    {
        // The packet type is OffloadStart whatever offloadingInfoType is passed.
        PacketType = PacketType.OffloadStart;
        AuxDataInfo = Quads.AuxDataInfo.Empty;
        DataSource = dataSource;
        SessionKey = sessionKey;
        DataBufferId = dataBufferId;
        MessageId = messageId;
        OffsetFromUtc = offsetFromUtc;
        OffloadingInfoType = offloadingInfoType;
        Progress = progress;
    }

    [Key(2)] public AuxDataInfo AuxDataInfo { get; }
    [Key(3)] public string DataSource { get; }
    [Key(4)] public string SessionKey { get; }
    /// <summary>
    /// Computed, so key 5 is true for every instance.
    /// </summary>
    [Key(5)] public bool OffloadData => true;
    [Key(6)] public ulong DataBufferId { get; }
    [Key(7)] public ulong MessageId { get; }
    [Key(8)] public TimeSpan OffsetFromUtc { get; }
    [Key(9)] public OffloadingInfoType OffloadingInfoType { get; }
    /// <summary>
    /// Stored as given in the range 0 to 255; nothing here limits it further.
    /// </summary>
    [Key(10)] public byte Progress { get; }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (this.disposed) return;

        if (disposing)
        {
            // Disposes the AuxDataInfo.Empty value set in the constructor.
            AuxDataInfo.Dispose();
        }

        this.disposed = true;
    }
}
