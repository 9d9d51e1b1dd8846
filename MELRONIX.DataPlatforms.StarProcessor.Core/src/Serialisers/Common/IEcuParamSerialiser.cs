using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// Reads an ECU parameter from the MFC stream.
/// </summary>
internal interface IEcuParamSerialiser
{
    /// <summary>
    /// Deserialise an ECU parameter object from prescribed MFC serialised byte array.
    /// </summary>
    EcuParam Deserialize(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
