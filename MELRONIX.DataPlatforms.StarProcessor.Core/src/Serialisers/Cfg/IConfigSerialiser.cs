/*
 * Public entry point that turns named config bytes into a Config.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;

public interface IConfigSerialiser
{
    Config Deserialise(byte[] configBytes, string configName);
}
