/*
 * Indexes parameters of type T two ways: by application name, fully qualified app id and
 * Identifier, and by the controller id and address taken from each parameter's
 * ParameterChannelKey. AddRange fills the identifier index first and then the address index. If
 * building a ChannelAddress throws, the identifier index already holds the new parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

internal class ParameterStorage<T> : IParameterStorage<T> where T : Parameter
{
	/// <summary>
	/// Identifier lookups hold one parameter per Identifier within an app and id, and the last one
	/// added wins.
	/// </summary>
	private readonly Dictionary<string, Dictionary<uint, Dictionary<string, T>>> appNameAppIdIdentifier = new();
	/// <summary>
	/// Address lookups allow several parameters to share a controller id and address, so each slot
	/// is a list.
	/// </summary>
	private readonly Dictionary<byte, Dictionary<uint, List<T>>> controllerIdAddress = new();

	public void AddRange(string appName, uint fullyQualifiedAppId, ICollection<T> parameters)
	{
		AddToAppNameAppIdIdentifierDictionary(appName, fullyQualifiedAppId, parameters);
		AddToControllerIdAddressDictionary(parameters);
	}

	public T Get(string appName, uint fullyQualifiedAppId, string parameterId)
	{
		if (!appNameAppIdIdentifier.TryGetValue(appName, out var appIdentifierDictionary))
		{
			// A miss at any level returns null rather than throwing.
			return null;
		}
		if (!appIdentifierDictionary.TryGetValue(fullyQualifiedAppId, out var identifierDictionary))
		{
			return null;
		}
		if (!identifierDictionary.TryGetValue(parameterId, out var parameter))
		{
			return null;
		}
		return parameter;
	}

	public IReadOnlyCollection<T> Get(byte controllerId, uint address)
	{
		if (!controllerIdAddress.TryGetValue(controllerId, out var addressDictionary))
		{
			return Array.Empty<T>();
		}

		if (!addressDictionary.TryGetValue(address, out var parameters))
		{
			return Array.Empty<T>();
		}

		// The stored list is returned, not a copy.
		return parameters;
	}

	public IReadOnlyCollection<T> Get(string appName, uint fullyQualifiedAppId)
	{
		if (!appNameAppIdIdentifier.TryGetValue(appName, out var appNameDictionary))
		{
			return Array.Empty<T>();
		}

		if (!appNameDictionary.TryGetValue(fullyQualifiedAppId, out var appIdDictionary))
		{
			return Array.Empty<T>();
		}

		// Builds a new list of this app and id's parameters on each call.
		return appIdDictionary.Select(x => x.Value).ToList();
	}

	private void AddToControllerIdAddressDictionary(ICollection<T> parameters)
	{
		// A blank or whitespace ParameterChannelKey falls back to ChannelAddress(0, 0). Parameters
		// are then grouped by controller id and, below, by address.
		foreach (var controllerGroup in parameters.Select(x => new { channelAddress = string.IsNullOrWhiteSpace(x.ParameterChannelKey) ? new ChannelAddress(0, 0) : new ChannelAddress(x.ParameterChannelKey), parameter = x }).ToList().GroupBy(x => x.channelAddress.ControllerId))
		{
			var controllerId = controllerGroup.Key;
			var channelAddressParameterGroups = controllerGroup.ToList();

			if (!controllerIdAddress.TryGetValue(controllerId, out var addressDictionary))
			{
				addressDictionary = new Dictionary<uint, List<T>>();
				controllerIdAddress[controllerId] = addressDictionary;
			}

			foreach (var addressGroup in channelAddressParameterGroups.GroupBy(x => x.channelAddress.Address))
			{
				var address = addressGroup.Key;
				var parametersOnAddressList = addressGroup.Select(x => x.parameter).ToList();

				if (!addressDictionary.TryGetValue(address, out var existingParameters))
				{
					existingParameters = new List<T>();
					addressDictionary[address] = existingParameters;
				}

				// Parameters are appended without a duplicate check, so adding the same parameter
				// twice lists it twice at its address.
				existingParameters.AddRange(parametersOnAddressList);
			}
		}
	}

	private void AddToAppNameAppIdIdentifierDictionary(
		string appName,
		uint fullyQualifiedId,
		ICollection<T> parameters)
	{
		if (!appNameAppIdIdentifier.TryGetValue(appName, out var appIdIdentifierDictionary))
		{
			appIdIdentifierDictionary = new Dictionary<uint, Dictionary<string, T>>();
			appNameAppIdIdentifier[appName] = appIdIdentifierDictionary;
		}
		if (!appIdIdentifierDictionary.TryGetValue(fullyQualifiedId, out var existingParameters))
		{
			existingParameters = new Dictionary<string, T>();
			appIdIdentifierDictionary[fullyQualifiedId] = existingParameters;
		}

		foreach (var parameter in parameters)
		{
			// Indexer assignment replaces an existing entry with the same Identifier instead of
			// throwing.
			existingParameters[parameter.Identifier] = parameter;
		}
	}
}
