using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

internal static class KafkaConfigJson
{
    /// <summary>
    /// A single shared instance: callers must not mutate it, because JsonSerializerOptions becomes
    /// immutable after its first use.
    /// </summary>
    public static JsonSerializerOptions Options { get; } = new()
    {
        PropertyNameCaseInsensitive = true,
        Converters = { new JsonStringEnumConverter() }
    };

    public static T ReadFile<T>(string path)
    {
        var json = File.ReadAllText(path);
        var result = JsonSerializer.Deserialize<T>(json, Options);
        // Deserialising the JSON literal "null" returns null, so this throws rather than handing
        // back a null config.
        return result ?? throw new InvalidOperationException($"Failed to deserialise '{typeof(T).Name}' config from '{path}'.");
    }

    /// <summary>
    /// Only the property names of a root object are collected; any other root value gives an empty
    /// set.
    /// </summary>
    public static HashSet<string> ReadPresentTopLevelKeys(string path)
    {
        var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        using var root = JsonDocument.Parse(File.ReadAllText(path));
        if (root.RootElement.ValueKind == JsonValueKind.Object)
        {
            foreach (var p in root.RootElement.EnumerateObject())
            {
                set.Add(p.Name);
            }
        }
        return set;
    }

    /// <summary>
    /// Generic raw JSON reader for Kafka config files. Returns all top-level scalar properties
    /// that are not nested objects or arrays, skipping non-data keys prefixed with '_'.
    /// Used to extract Kafka broker properties (bootstrap.servers, etc.) that may not be part
    /// of the strongly-typed <see cref="KafkaBrokerFileConfig"/> mapping.
    /// </summary>
    public static Dictionary<string, string> ReadRawProperties(string path)
    {
        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        using var root = JsonDocument.Parse(File.ReadAllText(path));
        // Stryker disable once StatementMutation,EqualityMutation
        if (root.RootElement.ValueKind == JsonValueKind.Null)
        {
            throw new InvalidOperationException($"Failed to read broker properties from '{path}': file content is null.");
        }
        // Stryker disable once EqualityMutation
        if (root.RootElement.ValueKind != JsonValueKind.Object)
        {
            return result;
        }
        foreach (var prop in root.RootElement.EnumerateObject())
        {
            // Stryker disable once StringMutation,EqualityMutation
            if (prop.Name.StartsWith('_'))
            {
                continue;
            }
            // Stryker disable once EqualityMutation
            switch (prop.Value.ValueKind)
            {
                case JsonValueKind.String:
                    result[prop.Name] = prop.Value.GetString() ?? string.Empty;
                    break;
                // Stryker disable once EqualityMutation
                case JsonValueKind.Number:
                    result[prop.Name] = prop.Value.GetRawText();
                    break;
                case JsonValueKind.True:
                    result[prop.Name] = "true";
                    break;
                case JsonValueKind.False:
                    result[prop.Name] = "false";
                    break;
            }
        }
        return result;
    }
}
