/*
 * Wraps one decoded periodic packet as a MessagePack object keyed 1 to 10: periodic header, data
 * words, auxiliary data, base sequence and routing identifiers. HeaderInfo returns the same
 * periodic header through IDataPacketHeaderInfo, so it can be handled like other packet kinds.
 * Dispose releases the header, the data words and the auxiliary data.
 */
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using MELRONIX.DataPlatforms.Contracts.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
[MessagePackObject]
public class PeriodicTelemetryPacketInfo : ITelemetryPacketInfo
{
    private bool disposed;

    public PeriodicTelemetryPacketInfo(
        IPeriodicHeaderInfo headerInfo,
        DataWords dataWords,
        AuxDataInfo auxDataInfo,
        ulong packetBaseSequence,
        string dataSource,
        string sessionKey,
        ulong dataBufferId,
        ulong messageId,
        bool offloadData
    )
    {
        PeriodicHeaderInfo = headerInfo;
        PacketBaseSequence = packetBaseSequence;
        DataWords = dataWords;
        AuxDataInfo = auxDataInfo;
        DataSource = dataSource;
        SessionKey = sessionKey;
        DataBufferId = dataBufferId;
        MessageId = messageId;
        OffloadData = offloadData;
    }

    [Key(1)] public IPeriodicHeaderInfo PeriodicHeaderInfo { get; }
    [Key(2)] public ulong PacketBaseSequence { get; }
    /// <summary>
    /// Keys 1 and 3 both serialise this one header.
    /// </summary>
    [Key(3)] public IDataPacketHeaderInfo HeaderInfo => PeriodicHeaderInfo;
    [Key(4)] public DataWords DataWords { get; }
    [Key(5)] public AuxDataInfo AuxDataInfo { get; }
    [Key(6)] public string DataSource { get; }
    [Key(7)] public string SessionKey { get; }
    [Key(8)] public ulong DataBufferId { get; }
    [Key(9)] public ulong MessageId { get; }
    [Key(10)] public bool OffloadData { get; }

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
            PeriodicHeaderInfo.Dispose();
            // HeaderInfo is PeriodicHeaderInfo again, so the header receives two Dispose calls.
            // Both periodic header classes return early on the second one.
            HeaderInfo.Dispose();
            DataWords.Dispose();
            AuxDataInfo.Dispose();
        }

        this.disposed = true;
    }
}
