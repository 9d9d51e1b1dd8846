using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads one controller.
/// </summary>
internal interface IControllerSerialiser
{
    /// <summary>
    /// Deserialise a PgvController data structure from a byte array.
    /// </summary>
    Controller Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
