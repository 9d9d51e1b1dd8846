/*
 * Declares storage for error definitions, filled per application name and fully qualified id, then
 * queried by parameter identifier or by application.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

public interface IErrorDefinitionStorage
{
    void AddRange(string appName, uint fullyQualifiedId, ICollection<ErrorDefinition> errors);

    /// <summary>
    /// Unlike the application query, this collection's element type allows null entries.
    /// </summary>
    IReadOnlyCollection<ErrorDefinition?> Get(string parameterIdentifier);

    IReadOnlyCollection<ErrorDefinition> Get(string appName, uint fullyQualifiedAppId);
}
