using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads an event description, which holds error groups.
/// </summary>
internal interface IEventDescriptionSerialiser
{
    /// <summary>
    /// Deserialise an event description from a byte array.
    /// Event descriptions seem to be containers for error groups.
    /// </summary>
    EventDescription Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
