/*
 * Contract for reading an IfDataBlobTpTagSm from a StarBinaryReader, with an MfcClassReader
 * alongside it.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

internal interface IIfDataBlobTpTagSmSerialiser
{
    IfDataBlobTpTagSm Deserialise(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
}
