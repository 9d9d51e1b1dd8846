/*
 * Contract for reading one-axis and two-axis map parameters, each from a StarBinaryReader plus an
 * MfcClassReader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal interface IAxisMapParamSerialiser
{
    OneAxisMapParam DeserialiseOneAxisMapParam(StarBinaryReader reader, MfcClassReader classReader);
    TwoAxisMapParam DeserialiseTwoAxisMapParam(StarBinaryReader reader, MfcClassReader classReader);
}
