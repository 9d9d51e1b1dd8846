using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads a string parameter.
/// </summary>
internal interface IStringParamSerialiser
{
    /// <summary>
    /// Deserialise a string parameter object from prescribed MFC serialised byte array.
    /// </summary>
    StringParam Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
