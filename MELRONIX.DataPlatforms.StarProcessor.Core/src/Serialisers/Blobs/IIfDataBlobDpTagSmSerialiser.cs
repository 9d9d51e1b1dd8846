using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

/// <summary>
/// Reads the DP tag diagnostics blob as the next object in the MFC stream.
/// </summary>
internal interface IIfDataBlobDpTagSmSerialiser
{
    /// <summary>
    /// Deserialise an IfDataBlobDpTagSm object from a byte array.
    /// IfDataBlobDpTagSm is a MemorySlotRecord object representing a block of diagnostics data
    /// that can be uploaded from an ECU to a PC.
    /// </summary>
    /// <returns> An IfDataBlobDpTagSm object </returns>
    IfDataBlobDpTagSm Deserialise(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
}
