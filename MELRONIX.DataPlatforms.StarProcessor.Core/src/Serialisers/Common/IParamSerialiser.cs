using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// Base parameter reader; isMeasParam and isVirtParam pick which layout is read.
/// </summary>
internal interface IParamSerialiser
{
    /// <summary>
    /// Deserialise the options part of a special Measurement Parameter object
    /// from a byte array without any header information.
    /// </summary>
    MeasParam DeserializeOptions(StarBinaryReader reader);
    /// <summary>
    /// Returns the base Param type, unlike the other methods, which return MeasParam.
    /// </summary>
    Param DeserializeProperties(StarBinaryReader reader);

    MeasParam Deserialise(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader,
        bool isMeasParam,
        bool isVirtParam);
}
