/*
 * Adds block identifier info to the data packet header contract for logger and telemetry packets.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

public interface ILoggerAndTelemetryPacketHeaderInfo : IDataPacketHeaderInfo
{
    public IBlockIdInfo BlockIdInfo { get; }
}
