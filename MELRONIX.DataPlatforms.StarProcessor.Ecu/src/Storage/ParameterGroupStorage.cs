/*
 * Holds top-level parameter groups per application name and fully qualified id. AddRange first
 * rejects any group that has a parent, then merges incoming groups into stored ones by Identifier.
 * Get returns either one bucket or every group across all apps and ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

internal class ParameterGroupStorage : IParameterGroupStorage
{
	private readonly Dictionary<string, Dictionary<uint, List<ParameterGroup>>> parameterGroups = new();

	public void AddRange(
		string appName,
		uint fullyQualifiedId,
		ICollection<ParameterGroup> parameterGroups)
	{
		// Validation runs before any dictionary is created or changed, so a rejected call leaves
		// storage untouched.
		foreach (var parameterGroup in parameterGroups)
		{
			if (parameterGroup.Parent != null)
			{
				var parents = GetParents(parameterGroup).ToList();
				// The message lists the whole chain, nearest parent first, e.g. "has parent B, A"
				// for a group under B under A.
				throw new ArgumentOutOfRangeException(nameof(parameterGroups), "Groups must be top level groups. Group " + parameterGroup.Identifier + " has parent " + string.Join(", ", parents.Select(x => x.Identifier)));
			}
		}

		if (!this.parameterGroups.TryGetValue(appName, out var appIdToParameterGroups))
		{
			appIdToParameterGroups = new Dictionary<uint, List<ParameterGroup>>();
			this.parameterGroups[appName] = appIdToParameterGroups;
		}

		if (!appIdToParameterGroups.TryGetValue(fullyQualifiedId, out var groups))
		{
			groups = new List<ParameterGroup>();
			appIdToParameterGroups[fullyQualifiedId] = groups;
		}

		foreach (var parameterGroup in parameterGroups)
		{
			// On a match the incoming group is merged into the stored one and not kept itself; a
			// repeated Identifier within one call merges into the first one added.
			var existingGroup = groups.FirstOrDefault(x => x.Identifier == parameterGroup.Identifier);
			if (existingGroup != null)
			{
				existingGroup.MergeWith(parameterGroup);
			}
			else
			{
				groups.Add(parameterGroup);
			}
		}
	}

	public IReadOnlyCollection<ParameterGroup> Get(string appName, uint fullyQualifiedId)
	{
		if (!parameterGroups.TryGetValue(appName, out var appIdToParameterGroups))
		{
			return Array.Empty<ParameterGroup>();
		}

		if (!appIdToParameterGroups.TryGetValue(fullyQualifiedId, out var groups))
		{
			return Array.Empty<ParameterGroup>();
		}

		return groups;
	}

	public IReadOnlyCollection<ParameterGroup> Get()
	{
		// Flattens all apps and ids into a new list on each call.
		return parameterGroups.SelectMany(x => x.Value).SelectMany(x => x.Value).ToList();
	}

	private static IEnumerable<ParameterGroup> GetParents(
		ParameterGroup group)
	{
		while (group.Parent != null)
		{
			yield return group.Parent;
			group = group.Parent;
		}
	}
}
