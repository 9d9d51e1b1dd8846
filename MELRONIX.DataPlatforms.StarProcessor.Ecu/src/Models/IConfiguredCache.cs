namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

/// <summary>
/// Cache of IConfigured instances keyed by an identity string such as those from
/// ConfigIdExtensions.
/// </summary>
public interface IConfiguredCache
{
    /// <summary>
    /// The most recently used configuration view.
    /// </summary>
    IConfigured LastView { get; set; }

    IConfigured Add(string identifier, IConfigured configuration);

    IConfigured Find(string identifier);

    /// <summary>
    /// This will remove all unused instances from the caching mechanism.
    /// </summary>
    void SweepCache();
}
