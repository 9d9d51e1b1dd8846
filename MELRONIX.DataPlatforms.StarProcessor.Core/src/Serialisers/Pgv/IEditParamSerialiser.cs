using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads an editable parameter.
/// </summary>
internal interface IEditParamSerialiser
{
    /// <summary>
    /// Deserialise an edit parameter object from prescribed MFC serialised byte array.
    /// </summary>
    EditParam Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
