using System;
using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

/// <summary>
/// Resolves a <c>${NAME}</c> placeholder to the named environment variable.
/// A literal (non-placeholder) value is returned unchanged; an unset
/// variable resolves to <c>null</c>.
/// </summary>
public sealed partial class EnvironmentVariableSecretResolver : ISecretResolver
{
    /// <summary>
    /// The whole value must be a single placeholder, so "${A}x" or "pre${A}" is returned as a
    /// literal; an empty name "${}" does not match.
    /// </summary>
    [GeneratedRegex(@"^\$\{(?<name>[^}]+)\}$")]
    private static partial Regex PlaceholderPattern();

    public string? Resolve(string? value)
    {
        if (value == null)
        {
            return null;
        }

        var match = PlaceholderPattern().Match(value);
        if (!match.Success)
        {
            return value;
        }

        // An unset variable yields null, not the placeholder text, so a missing secret surfaces as
        // an absent value.
        return Environment.GetEnvironmentVariable(match.Groups["name"].Value);
    }
}
