using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;
using System.Text.RegularExpressions;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

/// <summary>
/// Decides whether a Kafka property may be overridden by a value taken from an external configuration source.
/// An empty or null rule set means nothing is restricted and every override is allowed. When rules are present,
/// the first rule that matches the property determines whether the override is honoured; a property that matches
/// no rule is never overridden. Matching is case-insensitive, with <c>*</c> and <c>?</c> wildcards.
/// </summary>
public static class KafkaConfigOverrideWhitelistMatcher
{
    /// <summary>
    /// The match timeout guards against pathological wildcard patterns triggering catastrophic backtracking.
    /// </summary>
    private static readonly TimeSpan RegexMatchTimeout = TimeSpan.FromSeconds(1);

    /// <summary>
    /// Returns true when the supplied rules permit overrides — i.e. the rule set is empty, or the first rule
    /// that matches one of the candidate names has <c>Allow = true</c>.
    /// </summary>
    public static bool IsAllowed(IReadOnlyList<KafkaConfigOverrideRule>? rules, params string[] candidateNames)
    {
        if (rules == null || rules.Count == 0)
        {
            return true;
        }

        // Rules with blank patterns are ignored. When no rule matches, FirstOrDefault returns
        // false, so a non-empty rule set denies anything unlisted.
        return rules
            .Where(rule => !string.IsNullOrWhiteSpace(rule.Pattern))
            .Select(rule => new { rule, regex = GlobToRegex(rule.Pattern!) })
            .Where(candidate => candidateNames.Any(name =>
                !string.IsNullOrEmpty(name) && candidate.regex.IsMatch(name)))
            .Select(candidate => candidate.rule.Allow)
            .FirstOrDefault();
    }

    /// <summary>
    /// Converts a glob pattern (supporting <c>*</c> and <c>?</c> wildcards) into a case-insensitive regular expression.
    /// </summary>
    private static Regex GlobToRegex(string pattern)
    {
        // Escaping first turns '*' into "\*" and '?' into "\?", and only those sequences are then
        // rewritten, so other regex characters stay literal. Example: "linger.*" becomes
        // ^linger\..*$.
        var regex = Regex.Escape(pattern)
            .Replace("\\*", ".*")
            .Replace("\\?", ".");

        // Anchoring forces a whole-name match: "acks" does not match "acks.extra". A timeout
        // throws RegexMatchTimeoutException rather than returning false.
        return new Regex(
            "^" + regex + "$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
            RegexMatchTimeout);
    }
}

/// <summary>
/// Merges Kafka properties from an external configuration source over a baseline set of properties,
/// gating each property through the supplied whitelist rules.
/// </summary>
public static class KafkaConfigOverrideResolver
{
    /// <summary>
    /// Merges <paramref name="fileProperties"/> over <paramref name="baseline"/>,
    /// skipping excluded keys and honouring <paramref name="whitelist"/> rules. When an override is blocked the value
    /// already present in <paramref name="baseline"/> is left untouched.
    /// </summary>
    public static Dictionary<string, string> Resolve(
        IReadOnlyDictionary<string, string> baseline,
        IReadOnlyDictionary<string, string> fileProperties,
        ISet<string> excludedKeys,
        IReadOnlyList<KafkaConfigOverrideRule>? whitelist)
    {
        // The merged result is always case-insensitive, even when the baseline dictionary was not.
        var merged = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var (key, value) in baseline)
        {
            merged[key] = value;
        }

        foreach (var (key, value) in fileProperties)
        {
            // A blocked or excluded key keeps its baseline value. A file key absent from the
            // baseline is added when allowed.
            if (excludedKeys.Contains(key) || !KafkaConfigOverrideWhitelistMatcher.IsAllowed(whitelist, key))
            {
                continue;
            }

            merged[key] = value;
        }

        return merged;
    }
}
