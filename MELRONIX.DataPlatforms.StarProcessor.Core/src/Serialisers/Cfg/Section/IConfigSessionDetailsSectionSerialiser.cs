using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// Reads the session details section from its header.
/// </summary>
internal interface IConfigSessionDetailsSectionSerialiser
{
    /// <summary>
    /// Deserialise session details configuration block from a binary stream.
    /// </summary>
    ConfigSessionDetailsSection Deserialise(
        StarBinaryReader reader,
        ConfigSectionHeader header);
}
