/*
 * Offers the essentials processing and lookup operations, but every method takes a session key as
 * its first argument, so a single instance can be called for several sessions; it raises the same
 * four Cfg and Pgv success and failure events.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.Specification;

public interface ISessionBasedEssentialsService
{
    event EventHandler<SessionCfgProcessedEventArgs>? CfgProcessed;
    event EventHandler<SessionCfgProcessingFailedEventArgs>? CfgProcessingFailed;
    event EventHandler<SessionPgvProcessedEventArgs>? PgvProcessed;
    event EventHandler<SessionPgvProcessingFailedEventArgs>? PgvProcessingFailed;

    void ProcessCfg(string sessionKey, uint configId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Unlike ProcessCfg, the cancellation token here has no default, so callers must always pass
    /// one.
    /// </summary>
    void ProcessPgv(string sessionKey, PgvFindingOption pgvHeaderVersion, CancellationToken cancellationToken);

    IReadOnlyList<ParameterCalcInfo> ProvidePeriodicInfo(string sessionKey, ushort paramId);

    SortedDictionary<uint, List<ParameterCalcInfo>> ProvideRowInfo(string sessionKey, byte controllerId);

    ByteOrder ProviderByteOrder(string sessionKey, byte controllerId, uint bufferStartAddress,
        uint bufferEndAddress);


    EventDescriptionInfo ProvideEventDescriptionInfo(string sessionKey, ushort id);

    void PurgeSessionInfo(string sessionKey);
}
