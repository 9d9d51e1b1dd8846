using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// Reads the virtual parameter section from its header.
/// </summary>
internal interface IConfigVirtualParameterSectionSerialiser
{
    /// <summary>
    /// Deserialise a virtual parameter configuration block from a binary stream.
    /// </summary>
    ConfigVirtualParameterSection Deserialise(
        StarBinaryReader reader,
        ConfigSectionHeader header);
}
