/*
 * Marks the end of a session. The packet type is fixed to EndOfSession and there is no auxiliary
 * data; the caller supplies the data source, session key, buffer and message ids and the offload
 * flag. It implements ISessionLifeCycleMessage as well as IMessageBlockInfo, so it can be handled
 * through either interface.
 */
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
[MessagePackObject]
public class EndOfSessionBlockInfo : IMessageBlockInfo, ISessionLifeCycleMessage
{
    [Key(1)] public readonly PacketType PacketType;

    private bool disposed;

    /// <summary>
    /// In the parameters dataBufferId comes before messageId, while the keys put MessageId (5)
    /// before DataBufferId (6).
    /// </summary>
    public EndOfSessionBlockInfo(string dataSource, string sessionKey, ulong dataBufferId, ulong messageId, bool offloadData)
    {
        PacketType = PacketType.EndOfSession;
        AuxDataInfo = Quads.AuxDataInfo.Empty;
        DataSource = dataSource;
        SessionKey = sessionKey;
        MessageId = messageId;
        DataBufferId = dataBufferId;
        OffloadData = offloadData;
    }

    [Key(2)] public AuxDataInfo AuxDataInfo { get; }
    [Key(3)] public string DataSource { get; }
    [Key(4)] public string SessionKey { get; }
    [Key(5)] public ulong MessageId { get; }
    [Key(6)] public ulong DataBufferId { get; }
    [Key(7)] public bool OffloadData { get; }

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
            // Only AuxDataInfo is disposable here; the other members are strings, numbers and a
            // flag.
            AuxDataInfo.Dispose();
        }

        this.disposed = true;
    }
}
