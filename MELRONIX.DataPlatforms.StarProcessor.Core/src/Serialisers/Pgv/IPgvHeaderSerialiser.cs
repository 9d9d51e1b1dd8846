using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads the header whose counts drive reading of the body.
/// </summary>
internal interface IPgvHeaderSerialiser
{
    /// <summary>
    /// Deserialise a PgvHeader object from a byte array.
    /// </summary>
    /// <returns>A PgvHeader object.</returns>
    /// <exception cref="System.NullReferenceException"> The parsed data is null. </exception>
    /// <exception cref="SerialisationException"> This object's serialisation failed whilst reading the class reader. </exception>
    PgvHeader Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
