using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads an error group, which holds error items.
/// </summary>
internal interface IErrorGroupSerialiser
{
    /// <summary>
    /// Deserialise an error group from a byte array.
    /// Error groups seem to be containers for error items.
    /// </summary>
    ErrorGroup Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
