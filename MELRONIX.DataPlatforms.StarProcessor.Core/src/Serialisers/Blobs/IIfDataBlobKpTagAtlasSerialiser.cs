namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

/// <summary>
/// Checks the KP tag ahead of the AtlasData object, which it depends on.
/// </summary>
internal interface IIfDataBlobKpTagAtlasSerialiser
{
    /// <summary>
    /// Validate the KP Tag, parse class names, etc but take no further action.
    /// It cannot be deserialised yet until we serialise the AtlasData object.
    /// </summary>
    void Validate(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
}
