using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

internal interface IValueFuncSerialiser
{
    /// <summary>
    /// Deserialise a value function object from a prescribed MFC serialised byte array.
    /// </summary>
    FuncIdent Deserialize(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
}
