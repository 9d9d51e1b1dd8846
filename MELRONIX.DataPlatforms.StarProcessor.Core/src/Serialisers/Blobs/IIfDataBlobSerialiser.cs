using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

/// <summary>
/// Reads a generic diagnostics blob that may be absent from the stream.
/// </summary>
internal interface IIfDataBlobSerialiser
{
    /// <summary>
    /// Deserialise an IfDataBlob object from a byte array if it is not null.
    /// IfDataBlob is a MemorySlotRecord object representing generic ECU diagnostic information.
    /// </summary>
    /// <returns> An IfDataBlob object </returns>
    IfDataBlob OptionalDeserialise(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);

    /// <summary>
    /// Checks the blob without building it or tracking class names.
    /// </summary>
    void Validate(StarBinaryReader reader);
}
