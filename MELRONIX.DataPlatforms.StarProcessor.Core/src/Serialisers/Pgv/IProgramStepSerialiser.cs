using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Reads a program step.
/// </summary>
internal interface IProgramStepSerialiser
{
    /// <summary>
    /// Deserialise a program step from a byte array.
    /// Can't find a reference in the pipeline so maybe it's not used.
    /// </summary>
    ProgramStep Deserialise(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
