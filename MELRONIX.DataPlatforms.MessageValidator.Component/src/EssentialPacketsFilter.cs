/*
 * Routes decoded message blocks into validation and drives per-session checksum registration.
 * Filter sorts each incoming block: a stats packet can start configuration processing for its
 * session and is still buffered, a PGV-id special-function packet becomes a checksum trigger, and
 * empty, wide-band and tune-data packets are dropped. Every other block is wrapped with the retry
 * buffer and written to the data validation buffer. When that buffer reports a batch as ready, the
 * batch goes to the block validator, and items released by the retry buffer re-enter the same
 * buffer. Events from the essentials service and the RDA task group close the loop: processed
 * configurations feed PGV triggers back, and executed trigger actions refresh the validation cache
 * and rerun the session's retry buffer.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.Buffers;
using MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;
using MELRONIX.DataPlatforms.MessageValidator.Component.Validation;
using System.Text.Json;

namespace MELRONIX.DataPlatforms.MessageValidator.Component
{
    internal sealed class EssentialPacketsFilter : IEssentialsPacketsFilter
    {
        private readonly ILogger logger;
        private readonly ISessionBasedEssentialsService essentialsService;
        private readonly IBuffer<IReadOnlyList<IBufferedMessageBlockInfo>> dataValidationBuffer;
        private readonly IRetryBuffer retryBuffer;
        private readonly IBufferedMessageBlockInfoValidator bufferedMessageBlockInfoValidator;
        private readonly IValidationCache validationCache;
        private readonly IRdaProcessingTaskGroup rdaProcessingTaskGroup;

        private readonly object processCfgLock = new object();
        /// <summary>
        /// Maps each session key to the configuration ids already passed to ProcessCfg; it is read
        /// and written only under processCfgLock in HandleStatsPacketInfo.
        /// </summary>
        private readonly Dictionary<string, HashSet<uint>> processSessionBasedCfgDictionary = new();

        public EssentialPacketsFilter(ILogger logger, 
            ISessionBasedEssentialsService essentialsService,
            IBuffer<IReadOnlyList<IBufferedMessageBlockInfo>> dataValidationBuffer, 
            IRetryBuffer retryBuffer, 
            IBufferedMessageBlockInfoValidator bufferedMessageBlockInfoValidator, 
            IValidationCache validationCache, 
            IRdaProcessingTaskGroup rdaProcessingTaskGroup)
        {
            this.logger = logger;
            this.essentialsService = essentialsService;
            this.dataValidationBuffer = dataValidationBuffer;

            this.retryBuffer = retryBuffer;
            // Blocks released by the retry buffer are fed back into the data validation buffer, so
            // retried items take the same path as new ones.
            this.retryBuffer.ItemReady += RetryBuffer_ItemReady;

            this.dataValidationBuffer.ItemReady += DataValidationBuffer_ItemReady;

            this.bufferedMessageBlockInfoValidator = bufferedMessageBlockInfoValidator;
            this.validationCache = validationCache;

            this.essentialsService.CfgProcessed += OnCfgProcessed;

            this.rdaProcessingTaskGroup = rdaProcessingTaskGroup;
            this.rdaProcessingTaskGroup.EssentialPgvSet += RdaProcessingTaskGroupEssentialPgvSet;
            this.rdaProcessingTaskGroup.ProcessCompleted += RdaProcessingTaskGroup_ProcessCompleted;
            this.rdaProcessingTaskGroup.DefaultChecksumSet += RdaProcessingTaskGroup_DefaultChecksumSet;
            this.rdaProcessingTaskGroup.TriggerActionExecuted += RdaProcessingTaskGroup_TriggerActionExecuted;
        }

        public void Filter(IReadOnlyList<IMessageBlockInfo> messageBlockInfos)
        {
            List<BufferedMessageBlockInfo> bufferedMessageBlockInfos = new List<BufferedMessageBlockInfo>();

            foreach (var info in messageBlockInfos)
            {
                switch (info)
                {
                    // Stats packets use break, not continue, so after configuration handling they
                    // are still buffered for validation like ordinary blocks.
                    case StatsPacketInfo statsPacketInfo:
                        HandleStatsPacketInfo(statsPacketInfo);
                        break;
                    case PgvIdSpecialSpecialFunctionPacketInfo pgvIdSpecialSpecialFunctionPacketInfo:
                        HandlePgvIsSpecialFunctionPacketInfo(pgvIdSpecialSpecialFunctionPacketInfo);
                        continue;
                    case Contracts.QuadDecoder.Entities.Quads.Telemetry.EmptyMessageBlockInfo:
                    case EmptySpecialFunctionPacketInfo:
                    case WideBandSpecialFunctionPacketInfo:
                    case TuneDataSpecialFunctionPacketInfo:
                        continue;
                }

                // Each kept block is wrapped together with a reference to the retry buffer.
                bufferedMessageBlockInfos.Add(new BufferedMessageBlockInfo(this.retryBuffer, info));
            }

            // The whole batch is written as one list, even when every block was skipped and the
            // list is empty.
            this.dataValidationBuffer.Write(bufferedMessageBlockInfos);
        }

        private void RetryBuffer_ItemReady(object? sender, IBufferedMessageBlockInfo e)
        {
            // A single retried item is wrapped in a one-element array to match the buffer's list
            // type.
            this.dataValidationBuffer.Write(new[] { e });
        }

        private void DataValidationBuffer_ItemReady(object? sender, IReadOnlyList<IBufferedMessageBlockInfo> e)
        {
            this.bufferedMessageBlockInfoValidator.Validate(e);
        }

        private void RdaProcessingTaskGroup_TriggerActionExecuted(object? sender, RdaTriggerActionExecutedEventArgs e)
        {
            // The x4 format gives four lowercase hex digits; for example, AppId 26 prints as 001a.
            this.logger.Info($"New Checksum Registered. AppId:{e.AppId:x4} VersionId:{e.VersionId:x4}");
            // The cache refresh is requested before the held items for this session are released
            // by the retry buffer.
            this.validationCache.Refresh();
            this.RunRetryBuffer(e.SessionKey);
        }

        private void RdaProcessingTaskGroup_DefaultChecksumSet(object? sender, RegistrationInfo registrationInfo)
        {
            this.validationCache.Refresh();
        }

        private void RunRetryBuffer(string sessionKey)
        {
            this.retryBuffer.Run(sessionKey);
        }

        private void RdaProcessingTaskGroup_ProcessCompleted(object? sender, RdaProcessingCompleteEventArg e)
        {
            // Each entry reads session-version:appId in uppercase hex; for example, session S1,
            // version 2 and AppId 26 give S1-0002:001A. The list is logged as indented JSON.
            var infoItems = (from i in e.ProcessedInfo
                             select $"{i.SessionKey}-{i.Version:X4}:{i.AppId:X4}").ToList();
            this.logger.Info("Registering complete for " + Environment.NewLine + JsonSerializer.Serialize(infoItems, new JsonSerializerOptions()
            {
                IncludeFields = true,
                WriteIndented = true
            }));
        }

        private void RdaProcessingTaskGroupEssentialPgvSet(object? sender, RdaEssentialPgvSet e)
        {
            var infoItems = (from i in e.ProcessingInfo
                             select $"{i.SessionKey}-{i.Version:X4}:{i.AppId:X4}").ToList();
            this.logger.Info("Essential Pgv Set: " + Environment.NewLine + JsonSerializer.Serialize(infoItems, new JsonSerializerOptions()
            {
                IncludeFields = true,
                WriteIndented = true
            }));
        }

        private void HandlePgvIsSpecialFunctionPacketInfo(PgvIdSpecialSpecialFunctionPacketInfo pgvIdSpecialSpecialFunctionPacketInfo)
        {
            var pgvId = pgvIdSpecialSpecialFunctionPacketInfo.PgvId;
            var appId = pgvIdSpecialSpecialFunctionPacketInfo.ApplicationId;
            var sessionKey = pgvIdSpecialSpecialFunctionPacketInfo.SessionKey;
            if (appId == 0xFFFF) //Nothing coming from TM or a file
            {
                return;
            }

            // Any other application id sends the PGV id and checksum for this session to the RDA
            // task group as a captured-checksum trigger.
            this.rdaProcessingTaskGroup.CheckSumReceived(new RdaCheckSumCapturedTrigger(sessionKey, appId, pgvId, pgvIdSpecialSpecialFunctionPacketInfo.Checksum));
        }

        private void HandleStatsPacketInfo(StatsPacketInfo statsPacketInfo)
        {
            // The lock makes the check and the add on the per-session set atomic, so two
            // concurrent stats packets with the same session and configuration start processing
            // only once.
            lock (this.processCfgLock)
            {
                var sessionKey = statsPacketInfo.SessionKey;
                if (!this.processSessionBasedCfgDictionary.TryGetValue(sessionKey, out var processCfgCache))
                {
                    this.processSessionBasedCfgDictionary.Add(sessionKey, new());
                }

                uint configurationId = statsPacketInfo.ConfigInfo.ConfigurationId;
                // Only a configuration id not yet recorded for this session triggers RDA
                // initialisation and ProcessCfg; repeats are ignored.
                if (this.processSessionBasedCfgDictionary[sessionKey].Contains(configurationId) == false)
                {
                    try
                    {
                        this.rdaProcessingTaskGroup.InitialiseRdaForSession(sessionKey);
                        this.processSessionBasedCfgDictionary[sessionKey].Add(configurationId);
                        this.essentialsService.ProcessCfg(sessionKey, configurationId);
                    }
                    catch (Exception e)
                    {
                        // On failure the id is removed, so a later stats packet with the same
                        // configuration tries again. If InitialiseRdaForSession threw, the id was
                        // never added and Remove changes nothing. Only the exception message is
                        // logged.
                        this.processSessionBasedCfgDictionary[sessionKey].Remove(configurationId);
                        this.logger.Error(e.Message);
                    }
                }
            }
        }

        private void OnCfgProcessed(object? sender, SessionCfgProcessedEventArgs e)
        {
            // Each associated PGV of the processed configuration becomes one trigger tagged with
            // the event's session key, and the whole list is passed in a single call.
            this.rdaProcessingTaskGroup.OnCfgProcessed(
                (from i in e.CfgResultInfo.AssociatedPgvs
                 select new PgvProcessedTrigger(e.SessionKey, i.AppId, i.AppName, i.VersionId, i.BuildId, i.OwnerId)).ToList());
        }
    }
}
