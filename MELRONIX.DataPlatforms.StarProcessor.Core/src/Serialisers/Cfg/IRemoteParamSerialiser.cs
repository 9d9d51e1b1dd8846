/*
 * Contract for reading a list of RemoteParam entries from a StarBinaryReader with an
 * MfcClassReader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;

internal interface IRemoteParamSerialiser
{
    List<RemoteParam> DeserialiseList(StarBinaryReader reader, MfcClassReader classReader);
}
