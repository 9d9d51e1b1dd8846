/*
 * Message block holding only a packet type, chosen by the caller, and no payload. Every other
 * member is a fixed default: ids of zero, an empty session key and data source, and OffloadData
 * false. MessagePack keys run 1 to 7.
 */
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
[MessagePackObject]
public class EmptyMessageBlockInfo : IMessageBlockInfo
{
    [Key(1)] public readonly PacketType PacketType;
    [Key(2)] public AuxDataInfo AuxDataInfo { get; }

    private bool disposed;

    public EmptyMessageBlockInfo(PacketType packetType)
    {
        PacketType = packetType;
        AuxDataInfo = Quads.AuxDataInfo.Empty;
    }

    /// <summary>
    /// These getters are computed, so every instance serialises the same defaults whatever packet
    /// type it holds.
    /// </summary>
    [Key(3)] public ulong MessageId => 0;
    [Key(4)] public ulong DataBufferId => 0;
    [Key(5)] public string SessionKey => "";
    [Key(6)] public string DataSource => "";
    [Key(7)] public bool OffloadData => false;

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
            // Dispose still reaches AuxDataInfo, which was set to AuxDataInfo.Empty at
            // construction.
            AuxDataInfo.Dispose();
        }

        this.disposed = true;
    }
}
