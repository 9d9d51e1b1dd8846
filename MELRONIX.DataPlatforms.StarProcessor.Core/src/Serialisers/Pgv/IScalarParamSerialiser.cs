using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads a scalar parameter.
/// </summary>
internal interface IScalarParamSerialiser
{
    /// <summary>
    /// Deserialise a scalar parameter object from prescribed MFC serialised byte array.
    /// </summary>
    ScalarParam Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
