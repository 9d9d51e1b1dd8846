using System.Collections.Concurrent;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Tests.MessageValidator;

/// <summary>
/// Serves one configuration, built from the given parameters, events and PGVs, to every session that
/// processes its id.
/// </summary>
internal sealed class TestEssentialsService(uint servedConfigId, ParameterCalcInfo[] parameters, EventDescriptionInfo[] events, PgvHeaderInfo[] pgvs)
    : ISessionBasedEssentialsService
{
    /// <summary>
    /// Configurations are keyed by session key. A purge removes only that session's entry.
    /// </summary>
    private readonly ConcurrentDictionary<string, CfgResultInfo> sessions = new();

    public event EventHandler<SessionCfgProcessedEventArgs>? CfgProcessed;
    public event EventHandler<SessionCfgProcessingFailedEventArgs>? CfgProcessingFailed;
    public event EventHandler<SessionPgvProcessedEventArgs>? PgvProcessed;
    public event EventHandler<SessionPgvProcessingFailedEventArgs>? PgvProcessingFailed;

    /// <summary>
    /// The identifier is P plus the hex id and the app name, so 0x0AA in CANP gives "PAA:CANP". The
    /// id also becomes TableId, the periodic lookup key.
    /// </summary>
    public static ParameterCalcInfo Parameter(string appName, ushort appId, ushort versionId, ushort paramId, uint address) =>
        new(1, appId, versionId, appName, 1, address, $"P{paramId:X}:{appName}", 0, 0xFFFF, 0, ByteOrder.BigEndian, DataType.Unsigned16Bit,
            "", 0, paramId, [], null!, "", "", [1], [], $"P{paramId:X}", "", 0, 0, 0, 0, false, false);

    public static EventDescriptionInfo Event(string appName, ushort appId, ushort versionId, ushort eventId) =>
        new(null!, null!, null!, "event", EventPriority.Unspecified, eventId, appName, appId, versionId);

    /// <summary>
    /// The requested configId is ignored. Every call serves the configuration built here under
    /// servedConfigId.
    /// </summary>
    public void ProcessCfg(string sessionKey, uint configId, CancellationToken cancellationToken = default)
    {
        // Periodic info is grouped by TableId. Row info is grouped by controller, then by address
        // in ascending order. Events are keyed by their identifier.
        var cfg = new CfgResultInfo(servedConfigId,
            new(parameters.GroupBy(p => p.TableId!.Value).ToDictionary(g => g.Key, g => g.ToList())),
            new(parameters.GroupBy(p => p.ControllerId).ToDictionary(g => g.Key,
                g => new SortedDictionary<uint, List<ParameterCalcInfo>>(g.GroupBy(p => p.Address).ToDictionary(a => a.Key, a => a.ToList())))),
            new(), events.ToDictionary(e => e.Identifier), [], pgvs, new(), new());
        sessions[sessionKey] = cfg;
        // The event is raised after storing, so a handler can already look the session up.
        CfgProcessed?.Invoke(this, new SessionCfgProcessedEventArgs(sessionKey, cfg));
    }

    public void ProcessPgv(string sessionKey, PgvFindingOption pgvHeaderVersion, CancellationToken cancellationToken) =>
        throw new NotSupportedException();

    /// <summary>
    /// An unknown session or id gives an empty list rather than an error.
    /// </summary>
    public IReadOnlyList<ParameterCalcInfo> ProvidePeriodicInfo(string sessionKey, ushort paramId) =>
        sessions.TryGetValue(sessionKey, out var cfg) && cfg.PeriodicInfo.TryGetValue(paramId, out var found) ? found : [];

    public SortedDictionary<uint, List<ParameterCalcInfo>> ProvideRowInfo(string sessionKey, byte controllerId) =>
        sessions.TryGetValue(sessionKey, out var cfg) && cfg.RowInfo.TryGetValue(controllerId, out var found) ? found : new();

    public ByteOrder ProviderByteOrder(string sessionKey, byte controllerId, uint bufferStartAddress, uint bufferEndAddress) => ByteOrder.BigEndian;

    /// <summary>
    /// An unknown session or event id gives null.
    /// </summary>
    public EventDescriptionInfo ProvideEventDescriptionInfo(string sessionKey, ushort id) =>
        sessions.TryGetValue(sessionKey, out var cfg) ? cfg.EventDescriptionInfo.GetValueOrDefault(id)! : null!;

    /// <summary>
    /// After a purge, every lookup for the session comes back empty.
    /// </summary>
    public void PurgeSessionInfo(string sessionKey) => sessions.TryRemove(sessionKey, out _);
}
