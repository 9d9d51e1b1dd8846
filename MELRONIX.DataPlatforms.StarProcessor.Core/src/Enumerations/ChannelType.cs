/*
 * Disabled is 0, so a default ChannelType is Disabled.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum ChannelType
    {
        Disabled,
        Logged,
        Telemetry,
        TelemetryAndLogged
    }
}
