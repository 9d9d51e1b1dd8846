using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// Reads the discovery inputs, which are framed by an ELCB section header.
/// </summary>
internal interface IConfigDiscoveryInputSectionSerialiser
{
    /// <summary>
    /// Deserialise discovery input configuration block from a binary stream.
    /// </summary>
    ConfigDiscoveryInputSection Deserialise(
        StarBinaryReader reader,
        ElcbSectionHeader header);
}
