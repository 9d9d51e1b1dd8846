namespace MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

/// <summary>
/// Raised when a client associates a child session with a parent session.
/// </summary>
public sealed class AssociateSessionsUpdatedEventArgs : EventArgs
{
    public AssociateSessionsUpdatedEventArgs(string parentSessionKey, string childSessionKey, string associateName, string associateGroup, int associateVersion)
    {
        ParentSessionKey = parentSessionKey;
        ChildSessionKey = childSessionKey;
        AssociateName = associateName;
        AssociateGroup = associateGroup;
        AssociateVersion = associateVersion;
    }

    /// <summary>The key of the parent session.</summary>
    public string ParentSessionKey { get; }

    /// <summary>The key of the child session.</summary>
    public string ChildSessionKey { get; }

    /// <summary>The name of the association.</summary>
    public string AssociateName { get; }

    /// <summary>The group of the association.</summary>
    public string AssociateGroup { get; }

    /// <summary>The version of the association.</summary>
    public int AssociateVersion { get; }
}
