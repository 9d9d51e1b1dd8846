namespace MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

/// <summary>
/// Raised for each InitialiseLicence call.
/// </summary>
public sealed class InitialiseLicenceEventArgs : EventArgs
{
    public InitialiseLicenceEventArgs(string licence)
    {
        Licence = licence;
    }

    /// <summary>The licence the client sent.</summary>
    public string Licence { get; }
}
