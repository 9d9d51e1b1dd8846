using System;
using System.Collections.Generic;
using System.Linq;

using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

/// <summary>
/// Files event definitions by application name and application id, plus a flat index by event id
/// shared across all applications.
/// </summary>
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
		if (!appIdToEvents.TryGetValue(fullyQualifiedId, out var existingParameters))
		{
			existingParameters = new List<EventDefinition>();
			appIdToEvents[fullyQualifiedId] = existingParameters;
		}

		// Except also drops duplicates inside the batch, so an event repeated in one call is
		// stored once.
		var newParameters = events.Except(existingParameters).ToList();
		existingParameters.AddRange(newParameters);

		foreach (var newParameter in newParameters)
		{
			// Event ids are shared across applications: a later event with the same id replaces
			// the earlier one in this index, while both stay in the per-application lists.
			idToDefinition[newParameter.EventId] = newParameter;
		}
	}

	public IReadOnlyCollection<EventDefinition> Get(string appName, uint fullyQualifiedId)
	{
		if (!eventDefinitions.TryGetValue(appName, out var appIdToEvents))
		{
			return Array.Empty<EventDefinition>();
		}
		if (!appIdToEvents.TryGetValue(fullyQualifiedId, out var parameters))
		{
			return Array.Empty<EventDefinition>();
		}

		return parameters;
	}

	public EventDefinition Get(ushort eventId)
	{
		if (idToDefinition.TryGetValue(eventId, out var definition))
		{
			return definition;
		}

		// An unknown event id gives null, not an exception.
		return null;
	}
}
