using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads the ECU parameter descriptions and their row data.
/// </summary>
internal interface IEcuParameterDescriptionSerialiser
{
    /// <summary>
    /// Deserialise an ECU parameter descriptions object from a prescribed MFC serialised byte array.
    /// </summary>
    EcuParameterDescriptions Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
    /// <summary>
    /// Reads the controller rows as an array.
    /// </summary>
    ControllerRowData[] DeserialiseRowDataArray(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
