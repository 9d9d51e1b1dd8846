/*
 * Contract for reading a BinaryImage through either Deserialise or DeserialiseData, both taking a
 * StarBinaryReader and an MfcClassReader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal interface IBinaryImageSerialiser
{
    BinaryImage Deserialise(StarBinaryReader reader, MfcClassReader classReader);
    BinaryImage DeserialiseData(StarBinaryReader reader, MfcClassReader classReader);
}
