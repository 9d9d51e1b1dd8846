using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// Reads function identification directly, with no class reader.
/// </summary>
internal interface IFuncIdentSerialiser
{
    /// <summary>
    /// Deserialise function identification information.
    /// </summary>
    FuncIdent Deserialise(StarBinaryReader reader);
}
