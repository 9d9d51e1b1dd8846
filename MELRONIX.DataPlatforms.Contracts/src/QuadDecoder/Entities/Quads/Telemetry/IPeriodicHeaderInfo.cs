/*
 * Logger and telemetry packet header that also exposes periodic block identifier info.
 */
namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

public interface IPeriodicHeaderInfo : ILoggerAndTelemetryPacketHeaderInfo
{
    IPeriodicBlockIdInfo PeriodicBlockIdInfo { get; }
}
