using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads a data ID.
/// </summary>
internal interface IDataIdSerialiser
{
    /// <summary>
    /// Not found in any files but looks like it could be a simple text string.
    /// </summary>
    DataId Deserialize(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
