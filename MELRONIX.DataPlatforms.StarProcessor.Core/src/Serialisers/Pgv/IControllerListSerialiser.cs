using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads the list of controllers.
/// </summary>
internal interface IControllerListSerialiser
{
    /// <summary>
    /// Deserialise a controller list object from a prescribed MFC serialised byte array.
    /// </summary>
    ControllerList Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
