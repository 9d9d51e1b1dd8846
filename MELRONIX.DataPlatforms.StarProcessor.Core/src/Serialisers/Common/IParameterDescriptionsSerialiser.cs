using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

internal interface IParameterDescriptionsSerialiser
{
    /// <summary>
    /// Not found in any files so perhaps wer're not yet using MDF4+.
    /// </summary>
    ParameterDescriptions Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
