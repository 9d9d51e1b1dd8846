using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

/// <summary>
/// Keeps conversions by name and by application name and id; a later conversion with the same name
/// replaces the earlier one.
/// </summary>
internal class ConversionStorage : IConversionStorage
{
	private readonly Dictionary<string, IValueConversion> conversionsByName = new();
	private readonly Dictionary<(string AppName, uint FullyQualifiedAppId), Dictionary<string, IValueConversion>> conversionsByApp = new();

	public void AddRange(string appName, uint fullyQualifiedAppId, ICollection<IValueConversion> conversions)
	{
		if (!conversionsByApp.TryGetValue((appName, fullyQualifiedAppId), out var appConversions))
		{
			appConversions = new Dictionary<string, IValueConversion>();
			conversionsByApp[(appName, fullyQualifiedAppId)] = appConversions;
		}

		foreach (var conversion in conversions)
		{
			appConversions[conversion.Name] = conversion;
			// The name index is shared across applications. A later conversion with this name
			// replaces the entry here, but any earlier application keeps its own conversion.
			conversionsByName[conversion.Name] = conversion;
		}
	}

	public IValueConversion? Get(string conversionName)
		=> conversionsByName.GetValueOrDefault(conversionName);

	/// <summary>
	/// Returns a copy of the values, in no guaranteed order.
	/// </summary>
	public IReadOnlyCollection<IValueConversion> Get(string appName, uint fullyQualifiedAppId)
		=> conversionsByApp.TryGetValue((appName, fullyQualifiedAppId), out var appConversions)
			? appConversions.Values.ToList()
			: Array.Empty<IValueConversion>();
}
