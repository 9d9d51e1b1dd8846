/*
 * Carries one CAN frame (bus number, identifier, raw payload bytes, direction and a nanosecond
 * timestamp) plus the routing fields shared by app-based packets, as an immutable MessagePack
 * object whose array positions come from the Key numbers. Dispose only marks the instance
 * disposed, and a second call returns early.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MessagePack;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
[ExcludeFromCodeCoverage]
public class CanPacketDto(uint canBus,
    uint canId,
    byte[] payload,
    CanTxRx txRx,
    ulong nanosecondsSinceEpoch,
    string dataSource,
    string sessionKey,
    string appName,
    ulong dataBufferId, 
    ulong messageId, 
    bool offloadData) : IAppBasedPacketDto
{
    private bool disposed;

    [Key(0)]
    public readonly uint CanBus = canBus;

    [Key(1)]
    public readonly uint CanId = canId;

    [Key(2)]
    public readonly byte[] Payload = payload;

    [Key(3)]
    public readonly CanTxRx TxRx = txRx;

    [Key(4)]
    public readonly ulong NanosecondsSinceEpoch = nanosecondsSinceEpoch;

    [Key(5)] 
    public string DataSource { get; } = dataSource;

    [Key(6)]
    public string SessionKey { get; } = sessionKey;

    [Key(7)]
    public string AppName { get; } = appName;

    /// <summary>
    /// MessageId is declared first but keyed 9, so in the serialized array it follows DataBufferId
    /// at 8; position depends on the Key number, not on member order.
    /// </summary>
    [Key(9)] 
    public ulong MessageId { get; } = messageId;

    [Key(8)]
    public ulong DataBufferId { get; } = dataBufferId;

    [Key(10)] 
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
