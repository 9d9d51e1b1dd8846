using System.Collections.Concurrent;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct;

/// <summary>
/// Keeps the active session key of each session type.
/// </summary>
public sealed class SessionContext : ISessionContext
{
    private readonly ConcurrentDictionary<string, string> activeKeys = new();

    public bool IsKeyActive(string sessionKey) => activeKeys.Values.Contains(sessionKey);

    public void SetActiveKeyForType(string sessionType, string newSessionKey) => activeKeys[sessionType] = newSessionKey;
}
