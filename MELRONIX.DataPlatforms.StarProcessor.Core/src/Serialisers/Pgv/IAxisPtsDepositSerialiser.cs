/*
 * Contract for reading an AxisPtsDeposit from a StarBinaryReader and an MfcClassReader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal interface IAxisPtsDepositSerialiser
{
    AxisPtsDeposit Deserialise(StarBinaryReader reader, MfcClassReader classReader);
}
