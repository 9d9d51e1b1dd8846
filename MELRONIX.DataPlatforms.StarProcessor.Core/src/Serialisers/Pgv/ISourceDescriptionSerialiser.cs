using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads a source description.
/// </summary>
internal interface ISourceDescriptionSerialiser
{
    /// <summary>
    /// Deserialise the SourceDescription class from the given binary stream.
    /// </summary>
        SourceDescription Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
