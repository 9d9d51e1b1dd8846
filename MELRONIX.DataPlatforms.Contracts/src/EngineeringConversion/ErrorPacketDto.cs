/*
 * Describes one error record (identifier, name, group, description, type, status and a time since
 * epoch) with the data source, session, app name, buffer and message identifiers and offload flag
 * of an app-based packet, as an immutable MessagePack object. Dispose only records that it ran,
 * and repeat calls return early.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MessagePack;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
[ExcludeFromCodeCoverage]
public class ErrorPacketDto(
    string identifier,
    string name,
    string group,
    string description,
    ErrorType type,
    ErrorStatus status,
    ulong timeSinceEpoch,
    string dataSource,
    string sessionKey,
    string appName,
    ulong dataBufferId,
    ulong messageId,
    bool offloadData) : IAppBasedPacketDto
{
    private bool disposed;

    [Key(0)]
    public readonly string Identifier = identifier;

    [Key(1)]
    public readonly string Name = name;

    [Key(2)]
    public readonly string Group = group;

    [Key(3)]
    public readonly string Description = description;

    [Key(4)]
    public readonly ErrorType Type = type;

    [Key(5)]
    public readonly ErrorStatus Status = status;

    [Key(6)]
    public readonly ulong TimeSinceEpoch = timeSinceEpoch;

    [Key(7)] 
    public string DataSource { get; } = dataSource;

    [Key(8)]
    public string SessionKey { get; } = sessionKey;

    [Key(9)]
    public string AppName { get; } = appName;

    /// <summary>
    /// MessageId is declared before DataBufferId but takes key 11 against key 10, so the buffer id
    /// comes first in the serialized array; the constructor also takes dataBufferId before
    /// messageId.
    /// </summary>
    [Key(11)]
    public ulong MessageId { get; } = messageId;

    [Key(10)]
    public ulong DataBufferId { get; } = dataBufferId;

    [Key(12)] 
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
