/*
 * Contract for reading one ParamGroup from a StarBinaryReader with an MfcClassReader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;

internal interface IParamGroupSerialiser
{
    ParamGroup Deserialize(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
}
