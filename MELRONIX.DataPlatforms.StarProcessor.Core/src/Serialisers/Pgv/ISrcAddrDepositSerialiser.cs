/*
 * Contract for reading a SrcAddrDeposit from a StarBinaryReader and an MfcClassReader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal interface ISrcAddrDepositSerialiser
{
    SrcAddrDeposit Deserialise(StarBinaryReader reader, MfcClassReader classReader);
}
