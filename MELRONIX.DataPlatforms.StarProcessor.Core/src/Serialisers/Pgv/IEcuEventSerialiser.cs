using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads an ECU event from the MFC stream.
/// </summary>
internal interface IEcuEventSerialiser
{
    /// <summary>
    /// Deserialise an ECU event object from a prescribed MFC serialised byte array.
    /// </summary>
    EcuEvent Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
