using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.DataPlatforms.Licence.Core.Repositories;

namespace MELRONIX.DataPlatforms.Licence.Core.Factories;

public sealed class RdaValidatorFactory : IRdaValidatorFactory
{
    /// <summary>
    /// Each call builds a new validator over the given search paths.
    /// </summary>
    public IRdaValidator Create(string[] pulFilesSearchPaths) => new LegacyRdaValidator(pulFilesSearchPaths);
}
