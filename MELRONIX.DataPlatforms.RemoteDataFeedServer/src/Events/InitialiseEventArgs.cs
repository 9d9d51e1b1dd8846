namespace MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

/// <summary>
/// Raised for each Initialise call, with the key the server answered with.
/// </summary>
public sealed class InitialiseEventArgs : EventArgs
{
    public InitialiseEventArgs(string key)
    {
        Key = key;
    }

    /// <summary>The key handed to the client.</summary>
    public string Key { get; }
}
