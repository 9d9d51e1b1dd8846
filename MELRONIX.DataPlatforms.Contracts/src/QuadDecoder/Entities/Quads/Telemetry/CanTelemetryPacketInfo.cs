/*
 * Wraps one decoded CAN packet as a MessagePack object keyed 1 to 10: header, data words,
 * auxiliary data, base sequence and routing identifiers. HeaderInfo exposes the CAN header through
 * the general IDataPacketHeaderInfo interface, so callers can treat it like other packet kinds.
 */
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using MELRONIX.DataPlatforms.Contracts.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
[MessagePackObject]
public class CanTelemetryPacketInfo : ITelemetryPacketInfo
{
    private bool disposed;

    public CanTelemetryPacketInfo(
        CanPacketHeaderInfo headerInfo,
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
        CanPacketHeaderInfo = headerInfo;
        PacketBaseSequence = packetBaseSequence;
        DataWords = dataWords;
        AuxDataInfo = auxDataInfo;
        MessageId = messageId;
        OffloadData = offloadData;
        DataBufferId = dataBufferId;
        SessionKey = sessionKey;
        DataSource = dataSource;
    }

    /// <summary>
    /// Keys 1 and 3 both serialise the same header object, once as the concrete type and once
    /// through the interface.
    /// </summary>
    [Key(1)] public CanPacketHeaderInfo CanPacketHeaderInfo { get; }
    [Key(2)] public ulong PacketBaseSequence { get; }
    [Key(3)] public IDataPacketHeaderInfo HeaderInfo => CanPacketHeaderInfo;
    [Key(4)] public DataWords DataWords { get; }
    [Key(5)] public AuxDataInfo AuxDataInfo { get; }
    [Key(6)] public ulong MessageId { get; }
    [Key(7)] public bool OffloadData { get; }
    [Key(8)] public ulong DataBufferId { get; }
    [Key(9)] public string SessionKey { get; }
    [Key(10)] public string DataSource { get; }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (this.disposed) return;

        // Disposes the header, which in turn disposes its block format and both delta words, and
        // then the data words.
        if (disposing)
        {
            CanPacketHeaderInfo.Dispose();
            DataWords.Dispose();
        }

        this.disposed = true;
    }
}
