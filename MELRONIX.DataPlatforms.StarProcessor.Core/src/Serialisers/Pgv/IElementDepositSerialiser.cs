/*
 * Contract for reading an ElementDeposit from a StarBinaryReader alone, with no class reader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal interface IElementDepositSerialiser
{
    ElementDeposit Deserialise(StarBinaryReader reader);
}
