using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// Needs the channel section to be already read, so channels must be deserialised first.
/// </summary>
internal interface IConfigDataLabParameterSectionSerialiser
{
    /// <summary>
    /// Deserialise a DataLab parameter configuration block from a binary stream.
    /// </summary>
    ConfigDataLabParameterSection Deserialise(
        StarBinaryReader reader,
        ConfigSectionHeader header,
        ElcbChannelSection channelSection);
}
