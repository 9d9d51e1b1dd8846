/*
 * Stores event definitions per application name and fully qualified id, plus a flat index by
 * EventId that the same AddRange call fills. Lookups by app and id return the stored list or an
 * empty array, and lookup by EventId returns null when nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

internal class EventDefinitionStorage : IEventDefinitionStorage
{
	private readonly Dictionary<string, Dictionary<uint, List<EventDefinition>>> eventDefinitions = new();
	private readonly Dictionary<ushort, EventDefinition> idToDefinition = new();

	public void AddRange(
		string appName,
		uint fullyQualifiedId,
		ICollection<EventDefinition> events)
	{
		if (!eventDefinitions.TryGetValue(appName, out var appIdToEvents))
		{
			appIdToEvents = new Dictionary<uint, List<EventDefinition>>();
			eventDefinitions[appName] = appIdToEvents;
		}
		if (!appIdToEvents.TryGetValue(fullyQualifiedId, out var existingEvents))
		{
			existingEvents = new List<EventDefinition>();
			appIdToEvents[fullyQualifiedId] = existingEvents;
		}

		// Except drops events already stored for this app and id, and also repeats within events.
		var newEvents = events.Except(existingEvents).ToList();
		existingEvents.AddRange(newEvents);

		foreach (var newEvent in newEvents)
		{
			// EventId is treated as unique across every app, so a later event with the same id
			// overwrites the earlier entry.
			idToDefinition[newEvent.EventId] = newEvent;
		}
	}

	public IReadOnlyCollection<EventDefinition> Get(string appName, uint fullyQualifiedId)
	{
		if (!eventDefinitions.TryGetValue(appName, out var appIdToEvents))
		{
			return Array.Empty<EventDefinition>();
		}
		if (!appIdToEvents.TryGetValue(fullyQualifiedId, out var events))
		{
			return Array.Empty<EventDefinition>();
		}

		return events;
	}

	public EventDefinition Get(ushort eventId)
	{
		if (idToDefinition.TryGetValue(eventId, out var definition))
		{
			return definition;
		}

		return null;
	}
}
