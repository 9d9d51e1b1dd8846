/*
 * Contract for reading an IfDataBlobPaTagSm from a StarBinaryReader, with an MfcClassReader
 * alongside it.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

internal interface IIfDataBlobPaTagSmSerialiser
{
    IfDataBlobPaTagSm Deserialise(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
}
