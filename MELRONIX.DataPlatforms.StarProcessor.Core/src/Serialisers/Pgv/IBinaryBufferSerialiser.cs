/*
 * Contract for reading a BinaryBuffer, and for reading its data as an array of BinaryImage, with
 * the caller passing imageCount.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal interface IBinaryBufferSerialiser
{
    BinaryBuffer Deserialise(StarBinaryReader reader, MfcClassReader classReader);
    BinaryImage[] DeserialiseData(
        StarBinaryReader reader,
        MfcClassReader classReader,
        int imageCount);
}
