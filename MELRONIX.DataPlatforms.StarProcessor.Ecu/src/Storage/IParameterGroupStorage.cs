/*
 * Declares storage for parameter groups, filled per application name and fully qualified id, with
 * a parameterless query and one keyed by application.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

internal interface IParameterGroupStorage
{
    void AddRange(string appName, uint fullyQualifiedId, ICollection<ParameterGroup> parameterGroups);

    IReadOnlyCollection<ParameterGroup> Get();
    
    IReadOnlyCollection<ParameterGroup> Get(string appName, uint fullyQualifiedId);
}
