using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// Each section serialiser takes a header read beforehand, which sets how far the section extends.
/// </summary>
internal interface IConfigCanParametersSectionSerialiser
{
    /// <summary>
    /// Deserialise can parameter configuration block from a binary stream.
    /// </summary>
    ConfigCanParameterSection Deserialise(
        StarBinaryReader reader,
        ConfigSectionHeader header);
}
