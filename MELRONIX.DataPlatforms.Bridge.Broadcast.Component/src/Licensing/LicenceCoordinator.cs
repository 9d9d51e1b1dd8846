using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Licensing;

/// <summary>
/// Holds the source's Initialise/InitialiseLicence handshake, to be carried to the bridges. The
/// relay checks no licence itself: the bridges do.
/// </summary>
public interface ILicenceCoordinator
{
    WalRecord? Initialise { get; }

    WalRecord? Licence { get; }

    void SourceHandshake(WalRecord record);
}

public sealed class LicenceCoordinator : ILicenceCoordinator
{
    private readonly ILogger logger;

    public LicenceCoordinator(ILogger logger)
    {
        this.logger = logger;
    }

    public WalRecord? Initialise { get; private set; }

    public WalRecord? Licence { get; private set; }

    public void SourceHandshake(WalRecord record)
    {
        if (record.Type == FeedMessageType.Initialise)
        {
            Initialise = record;
        }
        else if (record.Type == FeedMessageType.InitialiseLicence)
        {
            Licence = record;
        }

        logger.Info($"Source handshake {record.Type} taken at GSN {record.Gsn}.");
    }
}
