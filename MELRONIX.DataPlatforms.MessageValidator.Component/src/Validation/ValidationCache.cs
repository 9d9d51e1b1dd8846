using System.Collections.Concurrent;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Validation
{
    /// <summary>
    /// Decides per session and block id whether blocks are validated, retried or discarded, from the
    /// session's configuration and its registered RDA settings: a parameter or event without
    /// configuration waits with ConfigNotFound, one whose RDA is not processed waits with
    /// RdaNotFound, blocks with nothing unrestricted are discarded. An entry is worked out when it is
    /// first asked for and again on each Refresh; a stopped session's entries go.
    /// </summary>
    internal sealed class ValidationCache : IValidationCache
    {
        private static readonly IReadOnlyList<ParameterCalcInfo> NoParameters = Array.Empty<ParameterCalcInfo>();

        private readonly ISessionBasedEssentialsService essentialsService;
        private readonly IInMemoryRepository<(string SessionKey, uint UniqueId), RdaSettings> rdaSettingsRepository;
        private readonly ConcurrentDictionary<(string, ushort), PeriodicCacheInfo> periodicCache = new();
        private readonly ConcurrentDictionary<(string, byte, uint, uint), RowCacheInfo> rowCache = new();
        private readonly ConcurrentDictionary<(string, ushort), SynchroCacheInfo> synchroCache = new();
        private readonly ConcurrentDictionary<(string, ushort), EventCacheInfo> eventCache = new();
        private readonly object evaluationLock = new object();
        /// <summary>
        /// Counts Refresh passes. Every entry evaluated in one pass is stamped with the same value,
        /// and entries created between passes take the current value.
        /// </summary>
        private long version;

        public ValidationCache(ISessionBasedEssentialsService essentialsService,
            IInMemoryRepository<(string SessionKey, uint UniqueId), RdaSettings> rdaSettingsRepository,
            ISessionStateNotifier sessionStateNotifier)
        {
            this.essentialsService = essentialsService;
            this.rdaSettingsRepository = rdaSettingsRepository;
            // A Get for the session after it stops builds and evaluates a fresh entry.
            sessionStateNotifier.SessionStopped += (_, e) => RemoveSession(e.SessionKey);
        }

        public PeriodicCacheInfo GetPeriodicCacheInfo(string session, ushort paramId) =>
            Get(periodicCache, (session, paramId), () => new PeriodicCacheInfo(session, paramId, version), Evaluate);

        public RowCacheInfo GetRowCacheInfo(string session, byte controllerId, uint startAddress, uint endAddress) =>
            Get(rowCache, (session, controllerId, startAddress, endAddress),
                () => new RowCacheInfo(session, controllerId, startAddress, endAddress, version), Evaluate);

        public SynchroCacheInfo GetSynchroCacheInfo(string session, ushort paramId) =>
            Get(synchroCache, (session, paramId), () => new SynchroCacheInfo(session, paramId, version), Evaluate);

        public EventCacheInfo GetEventCachedInfo(string session, ushort eventId) =>
            Get(eventCache, (session, eventId), () => new EventCacheInfo(session, eventId, version), Evaluate);

        public void Refresh()
        {
            lock (evaluationLock)
            {
                // The version is raised before re-evaluation, so every entry touched in this pass
                // carries the new number. Holding evaluationLock keeps Get from adding an entry in
                // the middle of the pass.
                version++;
                foreach (var info in periodicCache.Values) Evaluate(info);
                foreach (var info in rowCache.Values) Evaluate(info);
                foreach (var info in synchroCache.Values) Evaluate(info);
                foreach (var info in eventCache.Values) Evaluate(info);
            }
        }

        private TInfo Get<TKey, TInfo>(ConcurrentDictionary<TKey, TInfo> cache, TKey key, Func<TInfo> create, Action<TInfo> evaluate)
            where TKey : notnull
        {
            // Reading an existing entry takes no lock, so a reader can see its fields while
            // Refresh is changing them.
            if (cache.TryGetValue(key, out var info))
            {
                return info;
            }

            lock (evaluationLock)
            {
                // Under the lock the factory runs at most once per key. GetOrAdd only publishes
                // the entry after it returns, so no caller sees an entry that has not been
                // evaluated.
                return cache.GetOrAdd(key, _ =>
                {
                    var created = create();
                    evaluate(created);
                    return created;
                });
            }
        }

        private void Evaluate(PeriodicCacheInfo info)
        {
            var (result, reason, allowed) = Check(info.SessionKey, essentialsService.ProvidePeriodicInfo(info.SessionKey, info.ParamId));
            switch (result)
            {
                case ValidationResult.Validated: info.Validate(allowed, version); break;
                case ValidationResult.Retry: info.Retry(reason, version); break;
                default: info.Discard(version); break;
            }
        }

        private void Evaluate(RowCacheInfo info)
        {
            var rows = essentialsService.ProvideRowInfo(info.SessionKey, info.ControllerId);
            // StartAddress is inclusive and EndAddress is exclusive. For example, start 0x100 and
            // end 0x108 cover addresses 0x100 to 0x107. No rows at all reaches Check empty, which
            // gives Retry with ConfigNotFound.
            var parameters = rows.Where(row => row.Key >= info.StartAddress && row.Key < info.EndAddress).SelectMany(row => row.Value).ToList();
            // A configuration without any parameter in this address range allows nothing.
            var (result, reason, allowed) = rows.Count > 0 && parameters.Count == 0
                ? (ValidationResult.Discard, BufferReason.None, NoParameters)
                : Check(info.SessionKey, parameters);
            switch (result)
            {
                case ValidationResult.Validated: info.Validate(allowed, version); break;
                case ValidationResult.Retry: info.Retry(reason, version); break;
                default: info.Discard(version); break;
            }
        }

        private void Evaluate(SynchroCacheInfo info)
        {
            var (result, reason, allowed) = Check(info.SessionKey, essentialsService.ProvidePeriodicInfo(info.SessionKey, info.ParamId));
            switch (result)
            {
                case ValidationResult.Validated:
                    // Validated implies at least one allowed parameter, so index 0 exists. Only
                    // the first unrestricted parameter is used, and its byte order is asked for
                    // that single address.
                    var parameter = allowed[0];
                    info.Validate(parameter,
                        essentialsService.ProviderByteOrder(info.SessionKey, parameter.ControllerId, parameter.Address, parameter.Address),
                        version);
                    break;
                case ValidationResult.Retry: info.Retry(reason, version); break;
                default: info.Discard(version); break;
            }
        }

        private void Evaluate(EventCacheInfo info)
        {
            var eventDescription = essentialsService.ProvideEventDescriptionInfo(info.SessionKey, info.EventId);
            if (eventDescription is null)
            {
                info.Retry(BufferReason.ConfigNotFound, version);
                return;
            }

            // Only Restricted discards here. Any other processed permission level validates the
            // event, whereas Check keeps only Unrestricted parameters.
            var holder = new EventInfoHolder(eventDescription, rdaSettingsRepository, info.SessionKey);
            holder.ProcessRda();
            if (!holder.RdaProcessed)
            {
                info.Retry(BufferReason.RdaNotFound, version);
            }
            else if (holder.RdaPermissionLevel == RdaPermission.Restricted)
            {
                info.Discard(version);
            }
            else
            {
                info.Validate(eventDescription, version);
            }
        }

        /// <summary>
        /// Applies the parameter rules of ParameterInfoHolder (CANP parameters are always allowed) to
        /// every parameter of a block.
        /// </summary>
        private (ValidationResult Result, BufferReason Reason, IReadOnlyList<ParameterCalcInfo> Allowed) Check(
            string sessionKey, IReadOnlyList<ParameterCalcInfo> parameters)
        {
            // An empty list is taken as configuration not yet known, not as a block with nothing
            // allowed.
            if (parameters.Count == 0)
            {
                return (ValidationResult.Retry, BufferReason.ConfigNotFound, NoParameters);
            }

            var holders = parameters.Select(parameter => new ParameterInfoHolder(parameter, rdaSettingsRepository, sessionKey)).ToList();
            holders.ForEach(holder => holder.ProcessRda());
            // One unprocessed RDA holds back the whole block, even when every other parameter is
            // ready.
            if (holders.Any(holder => !holder.RdaProcessed))
            {
                return (ValidationResult.Retry, BufferReason.RdaNotFound, NoParameters);
            }

            // Every level other than Unrestricted is dropped. For example, three parameters with
            // one Restricted give Validated with two.
            var allowed = holders.Where(holder => holder.RdaPermissionLevel == RdaPermission.Unrestricted)
                .Select(holder => holder.ParameterCalcInfo).ToList();
            return allowed.Count == 0
                ? (ValidationResult.Discard, BufferReason.None, NoParameters)
                : (ValidationResult.Validated, BufferReason.None, allowed);
        }

        private void RemoveSession(string sessionKey)
        {
            // Keys is a snapshot, so removing entries inside the loop is allowed.
            foreach (var key in periodicCache.Keys.Where(key => key.Item1 == sessionKey)) periodicCache.TryRemove(key, out _);
            foreach (var key in rowCache.Keys.Where(key => key.Item1 == sessionKey)) rowCache.TryRemove(key, out _);
            foreach (var key in synchroCache.Keys.Where(key => key.Item1 == sessionKey)) synchroCache.TryRemove(key, out _);
            foreach (var key in eventCache.Keys.Where(key => key.Item1 == sessionKey)) eventCache.TryRemove(key, out _);
        }
    }
}
