namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Checks a sub-document without building it.
/// </summary>
internal interface ISubDocumentSerialiser
{
    /// <summary>
    /// Returns true if the given object is null, false otherwise.
    /// </summary>
    bool Validate(StarBinaryReader reader);
}
