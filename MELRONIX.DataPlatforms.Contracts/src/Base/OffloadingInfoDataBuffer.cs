using System;
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.Base;

/// <summary>
///     Represents a Offload data buffer containing offloading information.
/// </summary>
/// <remarks>
///     DataBuffer creation from pcap files, failing that DeferralMode will need to
///     ignore this Buffer Type
/// </remarks>
[ExcludeFromCodeCoverage]
[MessagePackObject(false)]
public class OffloadingInfoDataBuffer : DataBuffer
{
    /// <summary>
    /// Progress defaults to 0, so StartingInfo and CompletedInfo buffers can omit it; the session
    /// base time is reused as the buffer timestamp.
    /// </summary>
    public OffloadingInfoDataBuffer(string dataSource, string sessionKey, DateTimeOffset sessionBaseTimeLocal,
        OffloadingInfoType offloadingInfoType, byte progress = 0)
    {
        DataSource = dataSource;
        SessionKey = sessionKey;
        TimestampEpoch = sessionBaseTimeLocal;
        OffloadingInfoType = offloadingInfoType;
        Progress = progress;
        RecordDataType = RecordDataType.OffloadInfo;
    }

    /// <summary>
    /// Key 0 is left free here, so these keys must not be renumbered without changing the base
    /// type's layout.
    /// </summary>
    [Key(1)]
    public OffloadingInfoType OffloadingInfoType { get; private set; }


    /// <summary>
    /// A byte, so progress is limited to 0 to 255.
    /// </summary>
    [Key(2)]
    public byte Progress { get; private set; }
}
