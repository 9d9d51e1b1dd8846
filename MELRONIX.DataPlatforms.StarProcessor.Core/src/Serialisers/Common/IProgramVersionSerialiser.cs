namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

internal interface IProgramVersionSerialiser
{
    /// <summary>
    /// Not found in any files so maybe serialised as an integer or not used.
    /// </summary>
    uint Deserialize(
        StarBinaryReader reader,
        MfcClassReader classReader);
}
