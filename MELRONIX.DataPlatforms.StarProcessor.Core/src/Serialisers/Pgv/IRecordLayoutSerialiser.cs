using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads a record layout.
/// </summary>
internal interface IRecordLayoutSerialiser
{
    /// <summary>
    /// Deserialise a regular parameter object from prescribed MFC serialised byte array.
    /// </summary>
    RecordLayout Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
