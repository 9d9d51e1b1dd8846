using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads an array parameter from the MFC stream.
/// </summary>
internal interface IArrayParamSerialiser
{
    /// <summary>
    /// Deserialise an axes parameter object from prescribed MFC serialised byte array.
    /// </summary>
    ArrayParam Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
