using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// Uses an ElcbSectionHeader rather than a ConfigSectionHeader, unlike the CAN, global and session
/// sections.
/// </summary>
internal interface IConfigChannelSectionSerialiser
{
    /// <summary>
    /// Deserialise a channel configuration block from a binary stream.
    /// </summary>
    ConfigChannelSection Deserialise(
        StarBinaryReader reader,
        ElcbSectionHeader header);
}
