using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// Reads an application set.
/// </summary>
internal interface IAppSetSerialiser
{
    /// <summary>
    /// Not found in any files.
    /// </summary>
    AppSet Deserialize(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
