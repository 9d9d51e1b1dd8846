namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

/// <summary>
///     A strict copy of the C++ enum in RdaInterface.h
/// </summary>
public enum RecordDataType
{
    /// <summary>
    /// Values must match the native enum; the negative values are platform marker buffers that
    /// never come from a recorded packet.
    /// </summary>
    Unknown = 0x00,
    TwelveWord = 1,
    TwentyWord = 2,
    RetranQuad = 3,
    RetranQuadEx = 4,
    RecordEvent = 5,
    Serialised = 6,
    /// <summary>
    /// Buffers of this type are skipped by the quad decoder (005) without an error.
    /// </summary>
    Ampex = 7,
    OldRecordEvent = 17,
    OldSerialised = 33,
    EndOfSession = -1, /* EndOfSessionDataBuffer buffer */
    StartOfSession = -2, /* StartOfSessionDataBuffer buffer */
    CoverageCursor = -3, /* CoverageCursorDataBufferInfo buffer */
    /// <summary>
    /// Marks an OffloadingInfoDataBuffer.
    /// </summary>
    OffloadInfo = -4
    /* OffloadingInfoDataBuffer buffer */
}
