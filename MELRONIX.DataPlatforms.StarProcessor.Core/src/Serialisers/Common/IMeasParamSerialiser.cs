using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// Options and properties are read without headers; use Deserialize when the class header is
/// present.
/// </summary>
internal interface IMeasParamSerialiser
{
    /// <summary>
    /// Deserialise the options part of a special Measurement Parameter object
    /// from a byte array without any header information.
    /// </summary>
    MeasParam DeserializeOptions(StarBinaryReader reader);

    /// <summary>
    /// Reads only the properties block, with no header.
    /// </summary>
    MeasParam DeserializeProperties(StarBinaryReader reader);
    /// <summary>
    /// isVirtParam switches reading to the virtual parameter layout.
    /// </summary>
    MeasParam Deserialize(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader,
        bool isVirtParam);
}
