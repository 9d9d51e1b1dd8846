/*
 * Declares generic storage for one Parameter subtype, filled per application name and fully
 * qualified id, then queried by controller and address, by application, or by parameter id.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

public interface IParameterStorage<T> where T : Parameter
{
    void AddRange(string appName, uint fullyQualifiedAppId, ICollection<T> parameters);

    IReadOnlyCollection<T> Get(byte controllerId, uint address);

    IReadOnlyCollection<T> Get(string appName, uint fullyQualifiedAppId);

    /// <summary>
    /// Returns a single parameter, with a nullable type that allows no match.
    /// </summary>
    T? Get(string appName, uint fullyQualifiedAppId, string parameterId);
}
