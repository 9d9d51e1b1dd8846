using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

/// <summary>
/// Reads the KP tag blob, which holds an ECU data file checksum over all parameters.
/// </summary>
internal interface IIfDataBlobKpTagSmSerialiser
{
    /// <summary>
    /// Deserialise an IfDataBlobKpTagSm object from a byte array.
    /// IfDataBlobKpTagSm is a MemorySlotRecord object representing an ECU's ASAM-2MCD V2 data file
    /// checksum over all parameters.
    ///
    /// A byte array of 8 bytes representing a GUID.
    /// </summary>
    /// <returns> An IfDataBlobKpTagSm object </returns>
    /// <exception cref="SerialisationException"> This object's serialisation failed, for example an interrupted upload then writing blob1.apx. The output object will be null. </exception>
    IfDataBlobKpTagSm Deserialise(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
}
