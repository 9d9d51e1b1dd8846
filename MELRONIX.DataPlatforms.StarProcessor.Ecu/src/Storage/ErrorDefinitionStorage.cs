/*
 * Keeps error definitions in two in-memory indexes: one by application name and fully qualified
 * id, and one by LoggedErrorIdentifier. AddRange writes to both, and each Get reads one of them.
 * Both Get overloads return the stored list itself, so an earlier result shows later additions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

internal class ErrorDefinitionStorage : IErrorDefinitionStorage
{
	private readonly Dictionary<string, Dictionary<uint, List<ErrorDefinition>>> errorDefinitions = new();
	private readonly Dictionary<string, List<ErrorDefinition>> parameterIdentifierToErrorDefinitions = new();

	public void AddRange(
		string appName,
		uint fullyQualifiedId,
		ICollection<ErrorDefinition> errors)
	{
		if (!errorDefinitions.TryGetValue(appName, out var appIdToErrors))
		{
			appIdToErrors = new Dictionary<uint, List<ErrorDefinition>>();
			errorDefinitions[appName] = appIdToErrors;
		}
		if (!appIdToErrors.TryGetValue(fullyQualifiedId, out var existingErrors))
		{
			existingErrors = new List<ErrorDefinition>();
			appIdToErrors[fullyQualifiedId] = existingErrors;
		}

		// Except compares by ErrorDefinition's equality and also drops repeats within errors, so
		// adding [A, A, B] to a list holding B appends only A.
		var newErrors = errors.Except(existingErrors).ToList();
		existingErrors.AddRange(newErrors);

		// Only definitions new to this app and id are indexed by identifier; a null
		// LoggedErrorIdentifier makes the dictionary lookup below throw.
		foreach (var loggedErrorGroup in newErrors.GroupBy(x => x.LoggedErrorIdentifier))
		{
			var parameterIdentifier = loggedErrorGroup.Key;
			var errorDefinitions = loggedErrorGroup.ToList();

			if (!parameterIdentifierToErrorDefinitions.TryGetValue(parameterIdentifier, out var existingDefinitions))
			{
				existingDefinitions = new List<ErrorDefinition>();
				parameterIdentifierToErrorDefinitions[parameterIdentifier] = existingDefinitions;
			}

			// A definition may already be indexed from another app or id, so it is filtered again
			// against this identifier's list.
			var newDefinitions = errorDefinitions.Except(existingDefinitions).ToList();
			existingDefinitions.AddRange(newDefinitions);
		}
	}

	public IReadOnlyCollection<ErrorDefinition> Get(string parameterIdentifier)
	{
		if (parameterIdentifierToErrorDefinitions.TryGetValue(parameterIdentifier, out var definitions))
		{
			return definitions;
		}

		// An unknown identifier yields an empty array, not null.
		return Array.Empty<ErrorDefinition>();
	}

	public IReadOnlyCollection<ErrorDefinition> Get(string appName, uint fullyQualifiedId)
	{
		if (!errorDefinitions.TryGetValue(appName, out var appIdToErrors))
		{
			return Array.Empty<ErrorDefinition>();
		}
		if (!appIdToErrors.TryGetValue(fullyQualifiedId, out var errors))
		{
			return Array.Empty<ErrorDefinition>();
		}

		return errors;
	}
}
