/*
 * Carries a coverage cursor time for a data source and session, with the message and buffer
 * identifiers and offload flag of a tracking packet, as a MessagePack object keyed 0 to 5. It
 * holds nothing to release, so Dispose only sets the disposed flag and later calls return at once.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
[ExcludeFromCodeCoverage]
public class CoverageCursorUpdateDto(
    string dataSource,
    string sessionKey,
    ulong messageId,
    ulong dataBufferId,
    ulong coverageCursorTime,
    bool offloadData) : ITrackingPacketDto
{
    private bool disposed;

    [Key(0)] 
    public string DataSource { get; } = dataSource;

    [Key(1)]
    public string SessionKey { get; } = sessionKey;

    [Key(2)] 
    public ulong MessageId { get; } = messageId;

    [Key(3)]
    public ulong DataBufferId { get; } = dataBufferId;

    [Key(4)] 
    public ulong CoverageCursorTime { get; } = coverageCursorTime;

    [Key(5)] 
    public bool OffloadData { get; } = offloadData;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        disposed = true;
    }
}
