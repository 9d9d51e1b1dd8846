/*
 * Public contract that reads every DetailString entry from a StarBinaryReader into a list.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

public interface IDetailStringSerialiser
{
    List<DetailString> DeserializeAll(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
}
