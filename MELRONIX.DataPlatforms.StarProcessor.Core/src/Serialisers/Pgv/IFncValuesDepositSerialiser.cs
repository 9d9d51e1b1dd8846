/*
 * Contract for reading a FncValuesDeposit from a StarBinaryReader and an MfcClassReader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal interface IFncValuesDepositSerialiser
{
    FncValuesDeposit Deserialise(StarBinaryReader reader, MfcClassReader classReader);
}
