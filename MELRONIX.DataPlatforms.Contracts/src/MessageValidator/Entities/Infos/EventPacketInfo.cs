/*
 * Bundles decoded event information and its auxiliary data with the data source, session, message
 * and buffer identifiers and offload flag, as a MessagePack object. Disposing it disposes the two
 * nested infos, and repeat calls do nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MessagePack;

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities.Infos;

[MessagePackObject]
[ExcludeFromCodeCoverage]
public class EventPacketInfo(
    EventInfo eventInfo,
    AuxDataInfo auxDataInfo,
    string dataSource,
    string sessionKey,
    ulong dataBufferId,
    ulong messageId,
    bool offloadData) : IMessageBlockInfo
{
    private bool disposed;

    /// <summary>
    /// Keys begin at 1, so index 0 of the serialized array holds no member of this class.
    /// </summary>
    [Key(1)]
    public EventInfo EventInfo { get; } = eventInfo;

    [Key(2)]
    public AuxDataInfo AuxDataInfo { get; } = auxDataInfo;
    
    [Key(3)]
    public string DataSource { get; } = dataSource;

    [Key(4)]
    public string SessionKey { get; } = sessionKey;

    [Key(5)]
    public ulong MessageId { get; } = messageId;

    [Key(6)]
    public ulong DataBufferId { get; } = dataBufferId;

    [Key(7)]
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

        if (disposing)
        {
            // The public Dispose passes true, so this branch runs on that path; auxiliary data is
            // released before the event info, and the flag is set even when disposing is false.
            AuxDataInfo.Dispose();
            EventInfo.Dispose();
        }

        disposed = true;
    }
}
