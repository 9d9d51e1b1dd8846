namespace MELRONIX.DataPlatforms.Licence.Core.Abstractions;

/// <summary>
/// Builds an RDA validator that searches the given .pul file paths.
/// </summary>
public interface IRdaValidatorFactory
{
    IRdaValidator Create(string[] pulFilesSearchPaths);
}
