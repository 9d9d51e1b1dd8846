using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// Reads controller code IDs, each keyed by a name.
/// </summary>
internal interface IControllerCodeIdSerialiser
{
    /// <summary>
    /// Deserialise a controller code ID object from a byte array.
    /// Controller code ID is a key-value pair where the key is a name and
    /// the value is the controller code ID.
    /// </summary>
    ControllerCodeId Deserialize(
        StarBinaryReader reader,
        MfcClassReader classReader);

    /// <summary>
    /// Returns every ID keyed by name, so names are expected to be unique.
    /// </summary>
    IDictionary<string, ControllerCodeId> DeserializeAll(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
