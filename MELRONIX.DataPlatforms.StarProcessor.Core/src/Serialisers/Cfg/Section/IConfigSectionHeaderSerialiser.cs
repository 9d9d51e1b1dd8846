using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// Reads the header that frames each following section; it must be read before that section's body.
/// </summary>
internal interface IConfigSectionHeaderSerialiser
{
    /// <summary>
    /// Deserialise the header of a configuration block.
    /// </summary>
    ConfigSectionHeader Deserialise(StarBinaryReader reader);
}
