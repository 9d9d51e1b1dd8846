/*
 * Bundles decoded lap information and its auxiliary data with routing identifiers and the offload
 * flag, as a MessagePack object keyed from 1 to 7. Disposing it releases both nested infos once.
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
public class LapPacketInfo(
    LapInfo lapInfo,
    AuxDataInfo auxDataInfo,
    string dataSource,
    string sessionKey,
    ulong dataBufferId,
    ulong messageId,
    bool offloadData) : IMessageBlockInfo
{
    private bool disposed;

    [Key(1)]
    public LapInfo LapInfo { get; } = lapInfo;

    [Key(2)]
    public AuxDataInfo AuxDataInfo { get; } = auxDataInfo;

    [Key(3)]
    public string DataSource { get; } = dataSource;

    [Key(4)]
    public string SessionKey { get; } = sessionKey;

    /// <summary>
    /// Here DataBufferId takes key 5 and MessageId key 6, the reverse of EventPacketInfo, so the
    /// two classes do not share array positions for these fields.
    /// </summary>
    [Key(5)]
    public ulong DataBufferId { get; } = dataBufferId;

    [Key(6)]
    public ulong MessageId { get; } = messageId;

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
            // Both infos must be non-null; auxiliary data is disposed before the lap info.
            AuxDataInfo.Dispose();
            LapInfo.Dispose();
        }

        disposed = true;
    }
}
