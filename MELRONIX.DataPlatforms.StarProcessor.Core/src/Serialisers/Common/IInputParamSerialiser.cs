using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// Reads an input parameter from the MFC stream.
/// </summary>
internal interface IInputParamSerialiser
{
    /// <summary>
    /// Deserialise an input parameter object from prescribed MFC serialised byte array.
    /// </summary>
    InputParam Deserialize(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
