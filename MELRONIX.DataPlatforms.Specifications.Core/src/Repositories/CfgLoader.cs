/*
 * Loads a CFG by numeric id, reshapes its parsed contents into lookup structures and caches the
 * result in memory. Get first checks a per-instance MemoryCache keyed by the id. On a miss it asks
 * the file finder for a string, hands it to the parser, then groups and sorts the parsed records
 * into sorted dictionaries and ordered sequences packed into a CfgResultInfo, which is cached with
 * a five-hour sliding expiration. PGV failure events raised by the parser are re-raised from this
 * loader with itself as sender.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace MELRONIX.DataPlatforms.Specifications.Core.Repositories
{
    public class CfgLoader : ICfgLoader
    {
        private readonly ICfgFileFinder cfgFileFinder;
        private readonly ICfgParameterCalcInfoParser cfgParameterCalcInfoParser;
        private readonly ILogger logger;

        /// <summary>
        /// Created per instance, so separate loaders never share cached results.
        /// </summary>
        private readonly MemoryCache cfgResultInfoCache;

        public CfgLoader(
            ILogger logger,
            ICfgFileFinder cfgFileFinder,
            ICfgParameterCalcInfoParser cfgParameterCalcInfoParser)
        {
            this.logger = logger;
            this.cfgFileFinder = cfgFileFinder;
            this.cfgParameterCalcInfoParser = cfgParameterCalcInfoParser;

            // The empty NameValueCollection only sets an initial capacity and carries no settings,
            // so the cache runs with MemoryCache defaults.
            this.cfgResultInfoCache = new MemoryCache("cfgResultInfoCache", new System.Collections.Specialized.NameValueCollection(20));
            // Subscribing here lets a failure raised during any later Parse call reach this
            // loader's subscribers.
            this.cfgParameterCalcInfoParser.PgvProcessingFailed += CfgParameterCalcInfoParser_PgvProcessingFailed;
        }

        public event EventHandler<PgvFailedProcessingEventArgs> PgvProcessingFailed;

        public CfgResultInfo Get(uint id)
        {
            var overallProcessingTimer = System.Diagnostics.Stopwatch.StartNew();

            this.logger.Info($"Processing CFG '{id:X8}'");

            // The key is the decimal text of the id, e.g. 0x1A2B becomes "6699".
            var cacheKey = id.ToString();
            // Returns null both when the key was never stored and after its entry has expired.
            var cachedCfgInfo = (CfgResultInfo)this.cfgResultInfoCache.Get(cacheKey, null);

            if (cachedCfgInfo != null)
            {
                // A cache hit skips parsing entirely, so the logged time covers only the lookup.
                this.logger.Info($"CFG '{id:X}' Processed: {overallProcessingTimer.ElapsedMilliseconds}ms");
                return cachedCfgInfo;
            }

            var parameterCalcInfos = new List<ParameterCalcInfo>();
            var controllerRowDataInfos = new List<ControllerRowDataInfo>();
            var eventDescriptionInfos = new List<EventDescriptionInfo>();

            var cfgFile = this.cfgFileFinder.Find(id);

            // Only an empty string counts as not found, and nothing is cached for it, so each
            // later call searches again.
            if (cfgFile == string.Empty)
            {
                this.logger.Warning($"CFG '{id:X8}.cfg' NOT FOUND");

                return null;
            }

            var parsingResults = this.cfgParameterCalcInfoParser.Parse(cfgFile);

            parameterCalcInfos.AddRange(parsingResults.ParameterCalcInfos);
            controllerRowDataInfos.AddRange(parsingResults.ControllerRowDataInfos);
            eventDescriptionInfos.AddRange(parsingResults.EventDescriptionInfos);

            // ToDictionary throws on a repeated Identifier, so a duplicate here, or in the virtual
            // parameters or event descriptions below, fails the whole Get.
            var groupcalcInfos = parsingResults.GroupCalcInfo.ToDictionary(x => x.Identifier, x => x);

            var virtualParameterCalcInfos = parsingResults.VirtualParameterCalcInfos.ToDictionary(x => x.Identifier, x => x);

            // Only parameters with a TableId are kept, grouped per table and keyed in ascending
            // table order.
            var tableParameterInfoByTable = new SortedDictionary<ushort, List<ParameterCalcInfo>>(parameterCalcInfos.Where(i => i.TableId.HasValue)
                                                                     .GroupBy(i => i.TableId.GetValueOrDefault())
                                                                     .ToDictionary(i => i.Key, i => i.ToList()));
            // Two levels, controller then address, each list keeping parse order; e.g. two
            // parameters on controller 3 at address 0x10 both land in the list under [3][0x10].
            var parameterCalcInfosByControllerByAddress = new SortedDictionary<byte, SortedDictionary<uint, List<ParameterCalcInfo>>>(
                parameterCalcInfos
                .GroupBy(i => i.ControllerId)
                .ToDictionary(
                    i => i.Key,
                    i => new SortedDictionary<uint, List<ParameterCalcInfo>>(
                          i.GroupBy(j => j.Address).ToDictionary(j => j.Key, j => j.ToList()))));

            // Within each controller rows sort by StartAddress, then EndAddress: ranges 0x20-0x30,
            // 0x10-0x40 and 0x10-0x18 come out as 0x10-0x18, 0x10-0x40, 0x20-0x30.
            var controllerRowDataInfosByController = new SortedDictionary<byte, List<ControllerRowDataInfo>>(
                                                        controllerRowDataInfos
                                                        .GroupBy(x => x.Controller)
                                                        .ToDictionary(k => k.Key,
                                                                      i => i.OrderBy(j => j.StartAddress)
                                                                            .ThenBy(j => j.EndAddress).ToList()));

            var eventDescriptionInfosDictionary = eventDescriptionInfos.ToDictionary(x => x.Identifier, x => x);

            // OrderBy is deferred, so sorting happens when CfgResultInfo enumerates this sequence,
            // and again on each enumeration.
            var sortedErrorDefinitions = parsingResults.ErrorDefinitionInfos.OrderBy(x => x.Identifier).ThenBy(y => y.BitPosition);

            var cfgInfo = new CfgResultInfo(
                                            id,
                                            tableParameterInfoByTable,
                                            parameterCalcInfosByControllerByAddress,
                                            controllerRowDataInfosByController,
                                            eventDescriptionInfosDictionary,
                                            sortedErrorDefinitions,
                                            parsingResults.AssociatedPgvs,
                                            virtualParameterCalcInfos,
                                            groupcalcInfos
                                            );

            // Sliding expiration means every cache hit restarts the five-hour window.
            var cacheItemPolicy = new CacheItemPolicy
            {
                SlidingExpiration = System.TimeSpan.FromHours(5)
            };

            this.cfgResultInfoCache.Set(cacheKey, cfgInfo, cacheItemPolicy);

            this.logger.Info($"CFG '{id:X}' Processed: {overallProcessingTimer.ElapsedMilliseconds}ms");

            return cfgInfo;
        }

        private void CfgParameterCalcInfoParser_PgvProcessingFailed(object sender, PgvFailedProcessingEventArgs e)
        {
            // With no subscribers the event is dropped; the original sender is replaced by this
            // loader.
            this.PgvProcessingFailed?.Invoke(this, e);
        }
    }
}
