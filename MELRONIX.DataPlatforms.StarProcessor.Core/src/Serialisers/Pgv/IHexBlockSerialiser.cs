using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Consumes all the remaining data, so the hex block must be the last item read.
/// </summary>
internal interface IHexBlockSerialiser
{
    /// <summary>
    /// Deserialise a hex block from a byte array.
    /// Hex blocks are not found in regular PGVs, only ID file types, so the length of the
    /// PgvHexBlock is set to the length of the remaining data.
    /// </summary>
    HexBlock Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
