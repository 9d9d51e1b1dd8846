/*
 * Keeps one session's specification data in memory: CFG and PGV results fetched from the two
 * loaders are merged into per-controller row tables, periodic parameter lists, byte-order ranges,
 * event descriptions and error definitions, which the Provide methods then read back. ProcessCfg
 * and ProcessPgv first check a cache of ids already handled and return early on a hit. On a miss
 * they load the data, merge each section into the shared collections and raise a processed event.
 * A missing result raises a failure event and throws BusinessException. A CFG also marks the PGV
 * headers it lists as cached, so a later ProcessPgv for one of them returns without loading.
 */
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.PromMetrics;
using MELRONIX.DataPlatforms.Specifications.Core.Repositories;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace MELRONIX.DataPlatforms.Specifications.Core
{
    public class InMemoryEssentialsService : IEssentialsService, IEssentialsProvider, IEssentialsProcessor
    {
        /// <summary>
        /// Each counter child is resolved once per label when the class loads, so every lookup only
        /// increments its own series of the shared call counter.
        /// </summary>
        private static readonly Prometheus.Counter.Child EventDescriptionCallsCounter = EssentialsMetricsProvider
            .NumberOfCallsToServiceMethods.WithLabels("eventDescription");

        private static readonly Prometheus.Counter.Child ErrorDefinitionCallsCounter = EssentialsMetricsProvider
            .NumberOfCallsToServiceMethods.WithLabels("errorDefinition");

        private static readonly Prometheus.Counter.Child PeriodicInfoCallsCounter = EssentialsMetricsProvider
            .NumberOfCallsToServiceMethods.WithLabels("periodicInfo");

        private static readonly Prometheus.Counter.Child RowInfoCallsCounter = EssentialsMetricsProvider
            .NumberOfCallsToServiceMethods.WithLabels("rowInfo");

        /// <summary>
        /// Address ranges with their byte order, per controller id; lists from later loads are
        /// appended behind earlier ones, which matters because lookups take the first covering
        /// range.
        /// </summary>
        private readonly ConcurrentDictionary<byte, List<ControllerRowDataInfo>> bufferByteOrderInfo = new();
        private readonly ICfgLoader cfgsLoader;
        /// <summary>
        /// Ids of CFGs whose data has been merged; an id is added only after every merge step has
        /// run.
        /// </summary>
        private readonly HashSet<uint> cachedCfgIds = [];
        /// <summary>
        /// PGV headers loaded directly or listed by a processed CFG; LookupCachedPgv matches them
        /// on AppId and VersionId.
        /// </summary>
        private readonly HashSet<PgvHeaderInfo> cachedPgvVersions = [];
        private readonly List<ErrorDefinitionsInfo> errorDefinitionsInfo = new();
        private readonly ConcurrentDictionary<ushort, EventDescriptionInfo> eventDescriptionInfo = new();
        private readonly ConcurrentDictionary<ushort, List<ParameterCalcInfo>> periodicInfo = new();
        private readonly IPgvLoader pgvsLoader;
        /// <summary>
        /// Parameters per controller id, keyed by buffer address; the SortedDictionary keeps
        /// addresses ascending.
        /// </summary>
        private readonly ConcurrentDictionary<byte, SortedDictionary<uint, List<ParameterCalcInfo>>> rowInfo = new();

        public InMemoryEssentialsService(ICfgLoader cfgsLoader, IPgvLoader pgvsLoader, string sessionKey)
        {
            this.cfgsLoader = cfgsLoader;
            this.pgvsLoader = pgvsLoader;
            SessionKey = sessionKey;

            // PGV failures reported by the CFG loader are re-raised with this session's key.
            this.cfgsLoader.PgvProcessingFailed += CfgsLoader_PgvProcessingFailed;
        }

        public event EventHandler<SessionCfgProcessedEventArgs>? CfgProcessed;

        public event EventHandler<SessionCfgProcessingFailedEventArgs>? CfgProcessingFailed;

        public event EventHandler<SessionPgvProcessedEventArgs>? PgvProcessed;

        public event EventHandler<SessionPgvProcessingFailedEventArgs>? PgvProcessingFailed;

        public string SessionKey { get; }

        public void ProcessCfg(uint configId, CancellationToken cancellationToken)
        {
            ProcessingCfg(configId);
        }

        public void ProcessPgv(PgvFindingOption findingOption, CancellationToken cancellationToken)
        {
            if (LookupCachedPgv(findingOption))
            {
                Console.WriteLine("Found Cfg info in cache");
                return;
            }

            PgvResultInfo? loaded = pgvsLoader.Get(findingOption);
            if (loaded != null)
            {
                // The header is cached before the event and the merges run, so a repeated call for
                // the same PGV takes the cache branch.
                _ = cachedPgvVersions.Add(loaded.PgvHeaderInfo);
                // raise event that notify the pgv has been processed
                PgvProcessed?.Invoke(this, new SessionPgvProcessedEventArgs(SessionKey, loaded));

                foreach ((byte i, List<ParameterCalcInfo> j) in loaded.RowInfo)
                {
                    // PGV rows arrive as flat lists, so they are grouped by Address into the
                    // address-to-list shape CFG rows already use; entries a@0x10, b@0x10, c@0x14
                    // become {0x10: [a, b], 0x14: [c]}.
                    SortedDictionary<uint, List<ParameterCalcInfo>> sortedRow = new(j.GroupBy(j => j.Address).ToDictionary(j => j.Key, j => j.ToList()));
                    // The first table for a controller is stored as it is; for a known controller
                    // MergeRowInfo appends its lists per address.
                    if (!rowInfo.TryAdd(i, sortedRow))
                    {
                        MergeRowInfo(i, sortedRow);
                    }
                }

                MergeByteOrderInfo(loaded.ControllerInfo);
                MergeEventDescriptionInfo(loaded.EventInfo);
                MergeErrorDefinitionInfo(loaded.ErrorDefinitionInfo);
            }
            else
            {
                // X4 prints the version id as at least four uppercase hex digits, so 0x1A becomes
                // 001A.
                string message = $"PGV {findingOption.VersionId:X4}.pgv not found";
                PgvProcessingFailed?.Invoke(this, new SessionPgvProcessingFailedEventArgs(SessionKey,
                    (uint)findingOption.VersionId, message));
                // The failure event fires before the throw, so subscribers are told even when the
                // caller catches the exception.
                throw new BusinessException(message);
            }
        }

        public ErrorDefinitionsInfo? ProvideErrorDefinitionInfo(string identifier)
        {
            ErrorDefinitionCallsCounter.Inc();
            // The first definition with a matching identifier is returned; definitions appended by
            // later loads with the same identifier are shadowed by it.
            return errorDefinitionsInfo.Find(x => x.Identifier == identifier);
        }

        public EventDescriptionInfo? ProvideEventDescriptionInfo(ushort id)
        {
            EventDescriptionCallsCounter.Inc();
            return eventDescriptionInfo.GetValueOrDefault(id);
        }

        public IReadOnlyList<ParameterCalcInfo> ProvidePeriodicInfo(ushort paramId)
        {
            PeriodicInfoCallsCounter.Inc();
            // Known ids return the stored list itself, so later merges show through it; unknown
            // ids get a new empty list rather than null.
            return periodicInfo.TryGetValue(paramId, out List<ParameterCalcInfo>? data) ? data : new List<ParameterCalcInfo>();
        }

        public ByteOrder ProviderByteOrder(byte controllerId, uint bufferStartAddress, uint bufferEndAddress)
        {
            // Picks the first range of the controller that covers the whole buffer, e.g. a range
            // 0x100–0x1FF covers a buffer 0x120–0x13F but not 0x1F0–0x20F; no covering range or an
            // unknown controller yields big endian.
            return bufferByteOrderInfo.TryGetValue(controllerId, out List<ControllerRowDataInfo>? data)
                ? data.FirstOrDefault(i => i.StartAddress <= bufferStartAddress && (i.EndAddress >= bufferEndAddress))?.ByteOrder ?? ByteOrder.BigEndian
                : ByteOrder.BigEndian;
        }

        public SortedDictionary<uint, List<ParameterCalcInfo>> ProvideRowInfo(byte controllerId)
        {
            RowInfoCallsCounter.Inc();
            // Unknown controllers get a new empty table; known ones get the stored table itself.
            return rowInfo.TryGetValue(controllerId, out SortedDictionary<uint, List<ParameterCalcInfo>>? res) ? res : new SortedDictionary<uint, List<ParameterCalcInfo>>();
        }

        private void ProcessingCfg(uint configId)
        {
            // TryGetValue is used only as a membership test; the out value is discarded.
            if (cachedCfgIds.TryGetValue(configId, out uint _))
            {
                Console.WriteLine("Found Cfg info in cache");
                return;
            }

            CfgResultInfo? loaded = cfgsLoader.Get(configId);
            if (loaded != null)
            {
                MergePeriodicInfo(loaded.PeriodicInfo);
                foreach ((byte j, SortedDictionary<uint, List<ParameterCalcInfo>> k) in loaded.RowInfo)
                {
                    MergeRowInfo(j, k);
                }

                MergeByteOrderInfo(loaded.ControllerInfo);
                MergeEventDescriptionInfo(loaded.EventDescriptionInfo);
                MergeErrorDefinitionInfo(loaded.ErrorDefinitionInfo);

                foreach (PgvHeaderInfo pgv in loaded.AssociatedPgvs)
                {
                    _ = cachedPgvVersions.Add(pgv);
                }

                // The id is cached only after the load and all merges, so an exception from any of
                // them leaves it uncached and the next call loads it again.
                _ = cachedCfgIds.Add(configId);

                // raise event that notify the cfg has been processed
                CfgProcessed?.Invoke(this, new SessionCfgProcessedEventArgs(SessionKey, loaded));
            }
            else
            {
                string message = $"CFG {configId:x4}.cfg not found";
                CfgProcessingFailed?.Invoke(this, new SessionCfgProcessingFailedEventArgs(SessionKey, configId, message));
                throw new BusinessException(message);
            }
        }

        /// <summary>
        /// A new param id stores the caller's list itself, so later AddRange calls for that id
        /// extend that same list object.
        /// </summary>
        protected internal void MergePeriodicInfo(SortedDictionary<ushort, List<ParameterCalcInfo>> periodicParamInfo)
        {
            foreach ((ushort i, List<ParameterCalcInfo> j) in periodicParamInfo)
            {
                if (!periodicInfo.TryAdd(i, j))
                {
                    periodicInfo[i].AddRange(j);
                }
            }
        }

        protected internal void MergeRowInfo(byte cId, SortedDictionary<uint, List<ParameterCalcInfo>> rowParamInfo)
        {
            // A controller not yet known takes the incoming table as it is; otherwise each address
            // is added or its list extended, e.g. existing {0x10: [a]} merged with {0x10: [b],
            // 0x14: [c]} gives {0x10: [a, b], 0x14: [c]}.
            if (!rowInfo.TryAdd(cId, rowParamInfo))
            {
                SortedDictionary<uint, List<ParameterCalcInfo>> sortedDictionary = rowInfo[cId];
                foreach (KeyValuePair<uint, List<ParameterCalcInfo>> kvpByte in rowParamInfo)
                {
                    if (!sortedDictionary.TryAdd(kvpByte.Key, kvpByte.Value))
                    {
                        sortedDictionary[kvpByte.Key].AddRange(kvpByte.Value);
                    }
                }
            }
        }

        protected internal void MergeByteOrderInfo(SortedDictionary<byte, List<ControllerRowDataInfo>> byteOrderInfo)
        {
            foreach ((byte i, List<ControllerRowDataInfo> j) in byteOrderInfo)
            {
                if (!bufferByteOrderInfo.TryAdd(i, j))
                {
                    bufferByteOrderInfo[i].AddRange(j);
                }
            }
        }

        protected internal void MergeEventDescriptionInfo(Dictionary<ushort, EventDescriptionInfo> eventInfo)
        {
            foreach ((ushort i, EventDescriptionInfo j) in eventInfo)
            {
                // The first description stored for an id is kept; later ones for the same id are
                // discarded.
                _ = eventDescriptionInfo.TryAdd(i, j);
            }
        }

        protected internal void MergeErrorDefinitionInfo(IEnumerable<ErrorDefinitionsInfo> errorInfo)
        {
            // Definitions are appended without checking for duplicates; lookups return the
            // earliest match.
            errorDefinitionsInfo.AddRange(errorInfo);
        }

        private bool LookupCachedPgv(PgvFindingOption pgvInfo)
        {
            return cachedPgvVersions.Any(pgv => pgv.AppId == pgvInfo.AppId && pgv.VersionId == pgvInfo.VersionId);
        }

        private void CfgsLoader_PgvProcessingFailed(object? sender, PgvFailedProcessingEventArgs e)
        {
            PgvProcessingFailed?.Invoke(this, new SessionPgvProcessingFailedEventArgs(SessionKey, e.PgvId, e.Message));
        }
    }
}
