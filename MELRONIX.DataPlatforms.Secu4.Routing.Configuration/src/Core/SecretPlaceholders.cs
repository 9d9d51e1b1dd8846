using Microsoft.Extensions.Configuration;
using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

public interface ISecretResolver
{
    /// <summary>
    /// Resolves a literal string that may reference a secret. Supported forms:
    /// <list type="bullet">
    ///   <item><description><c>${VAR}</c> — placeholder looked up by name (null if the name is not set).</description></item>
    ///   <item><description>Any other string — returned as-is (a plain literal value).</description></item>
    /// </list>
    /// </summary>
    string? Resolve(string? value);
}

public sealed partial class MicrosoftConfigurationSecretResolver : ISecretResolver
{
    private readonly IConfiguration configuration;

    /// <summary>
    /// Only a value that is wholly one placeholder is replaced: "pre${X}" is returned unchanged.
    /// </summary>
    [GeneratedRegex(@"^\$\{(?<name>[^}]+)\}$")]
    private static partial Regex PlaceholderPattern();

    public MicrosoftConfigurationSecretResolver(IConfiguration configuration)
    {
        this.configuration = configuration;
    }

    public string? Resolve(string? value)
    {
        if (value is null)
        {
            return null;
        }

        var match = PlaceholderPattern().Match(value);
        if (!match.Success)
        {
            return value;
        }

        var name = match.Groups["name"].Value;
        // An unset name yields null, not the placeholder text.
        return this.configuration[name];
    }
}
