using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;

/// <summary>
/// Reads AtlasData, which must come before the KP tag can be deserialised.
/// </summary>
internal interface IAtlasDataSerialiser
{
    /// <summary>
    ///  Deserialise an atlas data object from a byte array.
    /// </summary>
    /// <returns> An AtlasData object </returns>
    AtlasData Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
