/*
 * Supplies the config file path: the CONFIG_FILE_PATH environment variable if set, otherwise a
 * relative default path.
 */
using System;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Host
{
    internal static class AppDefinition
    {
        public const string ConfigFilePathArgName = "CONFIG_FILE_PATH";

        public static string ConfigFilePath => Environment.GetEnvironmentVariable(ConfigFilePathArgName)
            ?? "Configs/AppConfig.json";
    }
}
