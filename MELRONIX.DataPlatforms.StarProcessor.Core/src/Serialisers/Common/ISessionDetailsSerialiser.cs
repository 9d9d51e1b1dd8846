/*
 * Public contract that reads session details from a StarBinaryReader as a list of DetailString
 * entries.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

public interface ISessionDetailsSerialiser
{
    List<DetailString> Deserialize(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
