/*
 * Combines two periodic headers and two sets of data words, each half with its own base sequence,
 * into one low-rate telemetry message. Auxiliary data and routing identifiers are shared by both
 * halves. HeaderInfo exposes HeaderInfo1 for code that reads a single header, while HeaderInfo2,
 * PacketBaseSequence2 and DataWords2 hold the second half. MessagePack keys run 1 to 13.
 */
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using MELRONIX.DataPlatforms.Contracts.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
[MessagePackObject]
public class LowRateTelemetryPacketInfo : ITelemetryPacketInfo
{
    [Key(1)] public readonly IPeriodicHeaderInfo HeaderInfo2;
    [Key(2)] public readonly ulong PacketBaseSequence2;

    [Key(3)] public readonly IPeriodicHeaderInfo HeaderInfo1;

    private bool disposed;

    /// <summary>
    /// The arguments come in groups: both headers, both data-word sets, the auxiliary data, both
    /// sequences, then the routing fields. This order differs from the key order.
    /// </summary>
    public LowRateTelemetryPacketInfo(
        IPeriodicHeaderInfo headerInfo1,
        IPeriodicHeaderInfo headerInfo2,
        DataWords dataWords,
        DataWords dataWords2,
        AuxDataInfo auxDataInfo,
        ulong packetBaseSequence,
        ulong packetBaseSequence2,
        string dataSource,
        string sessionKey,
        ulong dataBufferId,
        ulong messageId,
        bool offloadData
    )
    {
        DataWords = dataWords;
        AuxDataInfo = auxDataInfo;
        PacketBaseSequence = packetBaseSequence;
        DataWords2 = dataWords2;
        HeaderInfo2 = headerInfo2;
        PacketBaseSequence2 = packetBaseSequence2;
        DataSource = dataSource;
        SessionKey = sessionKey;
        DataBufferId = dataBufferId;
        MessageId = messageId;
        OffloadData = offloadData;
        HeaderInfo1 = headerInfo1;
        HeaderInfo2 = headerInfo2;
    }

    [Key(4)] public ulong PacketBaseSequence { get; }
    /// <summary>
    /// Keys 3 and 5 serialise the same first header.
    /// </summary>
    [Key(5)] public IDataPacketHeaderInfo HeaderInfo => HeaderInfo1;
    [Key(6)] public DataWords DataWords { get; }
    [Key(7)] public DataWords DataWords2 { get; }
    [Key(8)] public AuxDataInfo AuxDataInfo { get; }
    [Key(9)] public string DataSource { get; }
    [Key(10)] public string SessionKey { get; }
    [Key(11)] public ulong DataBufferId { get; }
    [Key(12)] public ulong MessageId { get; }
    [Key(13)] public bool OffloadData { get; }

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
            // HeaderInfo is HeaderInfo1, so the first header receives Dispose twice.
            // LowRatePacketHeaderInfo and PeriodicPacketHeaderInfo both return early on the second
            // call.
            HeaderInfo.Dispose();
            HeaderInfo1.Dispose();
            HeaderInfo2.Dispose();
            DataWords.Dispose();
            DataWords2.Dispose();
            AuxDataInfo.Dispose();
        }

        this.disposed = true;
    }
}
