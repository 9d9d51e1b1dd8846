using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads an error item, which carries the issue and location of a diagnostic entry.
/// </summary>
internal interface IErrorItemSerialiser
{
    /// <summary>
    /// Deserialise an error item from a byte array.
    /// Error items seem to represent the key table of Issue | Location | Control Strategy Name
    /// from the generated diagnostics html report.
    /// Issue and Location are found in the deserialized error items.
    /// </summary>
    ErrorItem Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);

}
