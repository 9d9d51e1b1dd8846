/*
 * Carries one event occurrence: a numeric Id and a string Key, a nanosecond timestamp, three
 * double data values and a data format word, plus an event identifier and the routing fields of an
 * app-based packet, as an immutable MessagePack object keyed 0 to 13. Dispose holds no resources
 * and only sets the disposed flag once.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
[ExcludeFromCodeCoverage]
public class EventPacketDto(
    ushort id,
    string key,
    ulong nanosecondsSinceEpoch,
    double eventData1,
    double eventData2,
    double eventData3,
    ulong dataFormat,
    string dataSource,
    string sessionKey,
    string appName,
    ulong dataBufferId,
    ulong messageId,
    string eventIdentifier,
    bool offloadData) : IAppBasedPacketDto
{
    private bool disposed;

    [Key(0)]
    public readonly ushort Id = id;

    [Key(1)]
    public readonly string Key = key;

    [Key(2)]
    public readonly ulong NanosecondsSinceEpoch = nanosecondsSinceEpoch;

    [Key(3)]
    public readonly double EventData1 = eventData1;

    [Key(4)]
    public readonly double EventData2 = eventData2;

    [Key(5)]
    public readonly double EventData3 = eventData3;

    [Key(6)]
    public readonly ulong DataFormat = dataFormat;

    [Key(7)] 
    public string DataSource { get; } = dataSource;

    [Key(8)]
    public string SessionKey { get; } = sessionKey;

    [Key(9)]
    public string AppName { get; } = appName;

    /// <summary>
    /// Keys 10 and 11 run opposite to declaration order, so DataBufferId precedes MessageId in the
    /// serialized array; the constructor likewise takes dataBufferId first.
    /// </summary>
    [Key(11)]
    public ulong MessageId { get; } = messageId;

    [Key(10)]
    public ulong DataBufferId { get; } = dataBufferId;

    [Key(12)]
    public string EventIdentifier { get; } = eventIdentifier;

    [Key(13)] 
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
