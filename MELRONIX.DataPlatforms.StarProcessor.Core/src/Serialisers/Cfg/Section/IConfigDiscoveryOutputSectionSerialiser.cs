using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// Reads the discovery outputs, which are framed by an ELCB section header.
/// </summary>
internal interface IConfigDiscoveryOutputSectionSerialiser
{
    /// <summary>
    /// Deserialise discovery output configuration block from a binary stream.
    /// </summary>
    ConfigDiscoveryOutputSection Deserialise(
        StarBinaryReader reader,
        ElcbSectionHeader header);
}
