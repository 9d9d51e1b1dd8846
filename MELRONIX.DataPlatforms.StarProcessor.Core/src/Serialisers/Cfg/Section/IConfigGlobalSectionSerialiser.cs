using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

/// <summary>
/// idFromFileName passes in the ID taken from the file name so the section can be checked against
/// it.
/// </summary>
internal interface IConfigGlobalSectionSerialiser
{
    /// <summary>
    /// Deserialise global configuration block from a binary stream.
    /// </summary>
    ConfigGlobalSection Deserialise(
        StarBinaryReader reader,
        ConfigSectionHeader header,
        ulong idFromFileName);
}
