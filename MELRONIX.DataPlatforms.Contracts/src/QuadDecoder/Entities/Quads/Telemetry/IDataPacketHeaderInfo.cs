using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

/// <summary>
///     Container for the DataPacketHeader of an <see cref="ITelemetryPacketInfo" />.
/// </summary>
public interface IDataPacketHeaderInfo : global::System.IDisposable
{
    /// <summary>
    /// The delta sequence is split across two 16-bit words that hold bits 35 to 20 and bits 19 to
    /// 4.
    /// </summary>
    BlockFormatInfo BlockFormatInfo { get; }
    Word DeltaSequenceB35ToB20 { get; }
    Word DeltaSequenceB19ToB4 { get; }
}
