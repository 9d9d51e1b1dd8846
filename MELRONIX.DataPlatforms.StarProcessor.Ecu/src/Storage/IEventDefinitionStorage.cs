/*
 * Declares storage for event definitions, filled per application name and fully qualified id, then
 * read back by application or by a single event id.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

public interface IEventDefinitionStorage
{
    void AddRange(string appName, uint fullyQualifiedId, ICollection<EventDefinition> events);

    IReadOnlyCollection<EventDefinition> Get(string appName, uint fullyQualifiedId);

    EventDefinition Get(ushort eventId);
}
