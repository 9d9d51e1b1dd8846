/*
 * Records a lap (its number, time since epoch and a trigger-source byte) with the data source,
 * session, message and buffer identifiers and offload flag of a tracking packet, as a MessagePack
 * object. Dispose only marks the instance disposed.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
[ExcludeFromCodeCoverage]
public class LapPacketDto(
    ushort number,
    ulong timeSinceEpoch,
    byte triggerSource,
    string dataSource,
    string sessionKey,
    ulong dataBufferId,
    ulong messageId,
    bool offloadData) : ITrackingPacketDto
{
    private bool disposed;

    [Key(0)] 
    public ushort Number { get; } = number;

    [Key(1)] 
    public ulong TimeSinceEpoch { get; } = timeSinceEpoch;

    [Key(2)] 
    public byte TriggerSource { get; } = triggerSource;

    [Key(3)] 
    public string DataSource { get; } = dataSource;

    [Key(4)] 
    public string SessionKey { get; } = sessionKey;

    /// <summary>
    /// No member uses key 5, so keys jump from 4 to 6 and that position of the serialized array
    /// carries no field of this class.
    /// </summary>
    [Key(6)] 
    public ulong MessageId { get; } = messageId;

    [Key(7)] 
    public ulong DataBufferId { get; } = dataBufferId;

    [Key(8)] 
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
