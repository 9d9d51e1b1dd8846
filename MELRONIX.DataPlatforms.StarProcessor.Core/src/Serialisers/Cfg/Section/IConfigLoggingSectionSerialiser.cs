using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// Reads the logging section, which is framed by an ELCB section header.
/// </summary>
internal interface IConfigLoggingSectionSerialiser
{
    /// <summary>
    /// Deserialise logging configuration block from a binary stream.
    /// </summary>
    ConfigLoggingSection Deserialise(
        StarBinaryReader reader,
        ElcbSectionHeader header);
}
