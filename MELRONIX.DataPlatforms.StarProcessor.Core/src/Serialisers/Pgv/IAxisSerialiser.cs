/*
 * Contract for reading a StdAxis from a StarBinaryReader with an MfcClassReader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal interface IAxisSerialiser
{
    StdAxis DeserialiseStdAxis(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
