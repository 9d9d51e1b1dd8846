using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// binaryImageCount comes from the header and sets how many images the body reads.
/// </summary>
internal interface IPgvBodySerialiser
{
    /// <summary>
    /// Deserialise a PgvBody data structure from a byte array.
    /// </summary>
    PgvBody Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader,
        int binaryImageCount);
}
