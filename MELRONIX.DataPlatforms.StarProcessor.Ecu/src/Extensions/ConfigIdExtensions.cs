/*
 * Formats identity strings: PGV ones from the two 16-bit halves of a fully qualified app ID plus
 * the app name, and CFG ones from a config ID in hex.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;

public static class ConfigIdExtensions
{
    public static string GetPgvConfigurationIdentity(uint fullyQualifiedAppId, string appName)
    {
        var programId = fullyQualifiedAppId & 0xFFFF;
        var appId = fullyQualifiedAppId >> 16;

        return $"PGV;{programId:X4}:{appId:X4}:{appName}";
    }

    public static string GetCfgConfigurationIdentity(ulong configId)
    {
        return $"CFG;{configId:X8}";
    }
}
