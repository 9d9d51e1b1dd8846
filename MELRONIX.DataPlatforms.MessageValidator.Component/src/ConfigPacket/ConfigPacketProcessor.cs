/*
 * Keeps one config holder per session key and config id in a shared in-memory repository and
 * re-announces each config as its RDA processing progresses. A holder is created when the
 * essentials service reports a processed config, and the processor then listens to that holder's
 * ConfigRdaProcessed event. Each such event looks the holder up again by key, so the repository
 * entry must still exist when it fires. Config and PGV failure events from the essentials service
 * are passed on unchanged, with this processor as the sender. When a session stops, every holder
 * for that session is removed.
 */
using System;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Factories;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket
{
    public class ConfigPacketProcessor : IConfigPacketProcessor
    {
        #region Private Fields

        /// <summary>
        /// Keyed by session key plus config id, so the same config id in two sessions gives two
        /// separate holders.
        /// </summary>
        private readonly IInMemoryRepository<(string SessionKey, uint ConfigId), IConfigInfoHolder> cfgInMemoryRepository;
        private readonly IConfigInfoHolderFactory configHolderFactory;

        #endregion Private Fields

        #region Public Constructors

        public ConfigPacketProcessor(IInMemoryRepository<(string SessionKey, uint ConfigId), IConfigInfoHolder> cfgInMemoryRepository,
            ISessionBasedEssentialsService essentialsService,
            IConfigInfoHolderFactory configHolderFactory,
            ISessionStateNotifier sessionStateNotifier)
        {
            this.cfgInMemoryRepository = cfgInMemoryRepository;
            this.configHolderFactory = configHolderFactory;
            // Handlers are attached in the constructor, so events can arrive as soon as the object
            // exists.
            essentialsService.CfgProcessed += OnCfgProcessed;
            essentialsService.CfgProcessingFailed += EssentialsService_CfgProcessingFailed;
            essentialsService.PgvProcessingFailed += EssentialsService_PgvProcessingFailed;
            sessionStateNotifier.SessionStopped += SessionStateNotifier_SessionStopped;
        }

        #endregion Public Constructors
        #region Public Events

        public event EventHandler<SessionCfgProcessedEventArgs> ProcessedConfigWithRda;

        public event EventHandler<SessionCfgProcessingFailedEventArgs> ConfigProcessingFailed;

        public event EventHandler<SessionPgvProcessingFailedEventArgs> PgvProcessingFailed;

        #endregion Public Events

        #region Private Methods

        private void EssentialsService_PgvProcessingFailed(object sender, SessionPgvProcessingFailedEventArgs e)
        {
            // The args pass through unchanged and only the sender is replaced; nothing happens
            // when there are no subscribers.
            PgvProcessingFailed?.Invoke(this, e);
        }

        private void EssentialsService_CfgProcessingFailed(object sender, SessionCfgProcessingFailedEventArgs e)
        {
            ConfigProcessingFailed?.Invoke(this, e);
        }

        /// <summary>
        /// The holder is found through the key in the event args, not through the sender, and is
        /// skipped if it is gone, for example after its session stopped.
        /// </summary>
        private void OnRdaProcessed(object sender, RdaCfgProcessedEventArgs rdaCfgProcessedEventArgs)
        {
            try
            {
                var configInfo = this.cfgInMemoryRepository.Get((rdaCfgProcessedEventArgs.SessionKey, rdaCfgProcessedEventArgs.ConfigId));
                if (configInfo == null)
                {
                    return;
                }
                // The result info is rebuilt from the holder's current state on every RDA event,
                // so each event carries the latest progress.
                var cfgResultInfo = CfgResultInfoFactory.Create(configInfo);
                ProcessedConfigWithRda?.Invoke(this, new SessionCfgProcessedEventArgs(rdaCfgProcessedEventArgs.SessionKey, cfgResultInfo));
                // Once the holder reports FullyProcessed, the handler is detached and no further
                // ProcessedConfigWithRda events come from it.
                if (configInfo.FullyProcessed)
                {
                    configInfo.ConfigRdaProcessed -= OnRdaProcessed;
                }
            }
            catch (Exception e)
            {
                // Exceptions are written to the console and swallowed so they never reach the code
                // that raised the event.
                Console.WriteLine($"exception {e} while creating new config info obj.");
            }
        }

        private void OnCfgProcessed(object sender, SessionCfgProcessedEventArgs sessionCfgProcessedEventArgs)
        {
            // CfgResultInfo.Id serves as the config id half of the key.
            var cfgInMemoryRepositoryKey = (sessionCfgProcessedEventArgs.SessionKey, sessionCfgProcessedEventArgs.CfgResultInfo.Id);
            var existingConfig = cfgInMemoryRepository.Get(cfgInMemoryRepositoryKey);
            // A repeated CfgProcessed for the same key keeps the first holder and does not
            // subscribe a second time, so RDA events are not doubled.
            if (existingConfig != null)
            {
                return;
            }

            var configInfoHolder = this.configHolderFactory.Create(
                        sessionCfgProcessedEventArgs.CfgResultInfo,
                        sessionCfgProcessedEventArgs.SessionKey);

            cfgInMemoryRepository.AddOrUpdate(cfgInMemoryRepositoryKey, configInfoHolder);

            // The subscription happens after the holder is stored, so the lookup in OnRdaProcessed
            // can find it.
            configInfoHolder.ConfigRdaProcessed += OnRdaProcessed;
        }

        private void SessionStateNotifier_SessionStopped(object sender, SessionStateChangeInfo e)
        {
            // Later RDA events for the removed keys find no holder and return early.
            this.cfgInMemoryRepository.RemoveAllMatchingKeys(key => key.SessionKey == e.SessionKey);
        }

        #endregion Private Methods
    }
}
