/*
 * Message block carrying a coverage cursor time for a session and buffer. Its packet type is fixed
 * to CoverageCursor and it has no auxiliary data. It is serialised with MessagePack under keys 1
 * to 8.
 */
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

[ExcludeFromCodeCoverage]
[MessagePackObject]
public class CoverageCursorBlockInfo : IMessageBlockInfo
{
    [Key(1)] public readonly PacketType PacketType;

    private bool disposed;

    public CoverageCursorBlockInfo(string dataSource, string sessionKey, ulong dataBufferId, ulong messageId, ulong coverageCursorTime)
    {
        this.PacketType = PacketType.CoverageCursor;
        // Starts from AuxDataInfo.Empty, because this block never carries auxiliary data.
        AuxDataInfo = Quads.AuxDataInfo.Empty;
        DataSource = dataSource;
        SessionKey = sessionKey;
        DataBufferId = dataBufferId;
        MessageId = messageId;
        CoverageCursorTime = coverageCursorTime;
    }

    [Key(2)] public AuxDataInfo AuxDataInfo { get; }
    [Key(3)] public string DataSource { get; }
    [Key(4)] public string SessionKey { get; }
    [Key(5)] public ulong DataBufferId { get; }
    [Key(6)] public ulong MessageId { get; }
    [Key(7)] public ulong CoverageCursorTime { get; }
    /// <summary>
    /// Computed rather than stored, so every instance serialises key 8 as false.
    /// </summary>
    [Key(8)] public bool OffloadData => false;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (this.disposed) return;

        // Disposes AuxDataInfo, which here is the AuxDataInfo.Empty value set in the constructor.
        if (disposing)
        {
            AuxDataInfo.Dispose();
        }

        this.disposed = true;
    }
}
