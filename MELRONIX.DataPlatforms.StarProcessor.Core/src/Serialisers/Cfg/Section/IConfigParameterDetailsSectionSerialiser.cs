using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// Depends on the DataLab parameter section, so that section must be read first.
/// </summary>
internal interface IConfigParameterDetailsSectionSerialiser
{
    /// <summary>
    /// Deserialise a parameter details section from a binary stream.
    ///
    /// This section is optional and can be empty. It includes details
    /// relating to virtual parameters found in the configuration's source file.
    /// </summary>
    ConfigParameterDetailsSection Deserialise(
        StarBinaryReader reader,
        ConfigSectionHeader header,
        ConfigDataLabParameterSection configDataLabParameterSection);
}
