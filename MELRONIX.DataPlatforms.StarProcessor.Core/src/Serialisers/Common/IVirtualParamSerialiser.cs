using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// Unlike the measurement reader, reading the options here also needs the class reader.
/// </summary>
internal interface IVirtualParamSerialiser
{
    /// <summary>
    /// Deserialise the options part of a special Measurement Parameter object
    /// from a byte array without any header information.
    /// </summary>
    MeasParam DeserialiseOptions(StarBinaryReader reader, MfcClassReader mfcClassReader);
    MeasParam Deserialize(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
}
