/*
 * Contract for reading a NumAxisPtsDeposit from a StarBinaryReader and an MfcClassReader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal interface INumAxisPtsDepositSerialiser
{
    NumAxisPtsDeposit Deserialise(StarBinaryReader reader, MfcClassReader classReader);
}
