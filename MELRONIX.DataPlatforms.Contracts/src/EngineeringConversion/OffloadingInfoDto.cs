/*
 * Reports an offloading lifecycle step for a data source and session, namely an OffloadingInfoType
 * and a progress byte with message and buffer identifiers, serialized by MessagePack under keys 0
 * to 6. Dispose only sets the disposed flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MessagePack;

using MELRONIX.DataPlatforms.Contracts.Base;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
[ExcludeFromCodeCoverage]
public class OffloadingInfoDto(
    string dataSource,
    string sessionKey,
    ulong messageId,
    ulong dataBufferId,
    OffloadingInfoType offloadingInfoType,
    byte progress) : IOffloadingLifeCycleMessage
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

    /// <summary>
    /// Computed rather than stored: with no constructor parameter or setter, every instance reports
    /// true and writes true under key 4.
    /// </summary>
    [Key(4)] 
    public bool OffloadData => true;

    [Key(5)] 
    public OffloadingInfoType OffloadingInfoType { get; } = offloadingInfoType;

    [Key(6)]
    public byte Progress { get; } = progress;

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
