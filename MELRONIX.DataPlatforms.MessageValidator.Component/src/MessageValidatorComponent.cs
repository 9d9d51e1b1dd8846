using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Functions.Services.SECU;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket;
using MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Factories;
using MELRONIX.DataPlatforms.MessageValidator.Component.Factories;
using MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;
using MELRONIX.DataPlatforms.MessageValidator.Component.Splitters;

namespace MELRONIX.DataPlatforms.MessageValidator.Component
{
    /// <summary>
    /// Builds the validator with the parts its services share: one RDA settings repository for the
    /// registration, the configuration holders and the validation cache, one RDA processing task
    /// group, one session state notifier and the configuration packet processor. The host calls the
    /// notifier's OnStop when a session ends; the validator itself calls OnStart.
    /// </summary>
    public sealed class MessageValidatorComponent
    {
        /// <param name="rdaSettingsLoader">Loads a session's RDA settings, for example from .pul files.</param>
        /// <param name="defaultChecksumWaitInSeconds">How long a version waits for its checksum before the default one is used.</param>
        public MessageValidatorComponent(
            ILogger logger,
            ISessionBasedEssentialsService essentialsService,
            IRdaSettingsLoader rdaSettingsLoader,
            IValidatedMessageBlockInfoHandler validatedMessageBlockInfoHandler,
            IMessageValidatorMetricUpdater messageValidatorMetricUpdater,
            long defaultChecksumWaitInSeconds)
        {
            var sessionStateNotifier = new SessionStateNotifier();
            var rdaSettingsRepository = new ThreadSafeInMemoryRepository<(string SessionKey, uint UniqueId), RdaSettings>();
            var rdaProcessingTaskGroup = new RdaProcessingTaskGroup(
                new RdaRegistrationAction(rdaSettingsRepository, rdaSettingsLoader, logger),
                logger,
                defaultChecksumWaitInSeconds,
                sessionStateNotifier);

            ConfigPacketProcessor = new ConfigPacketProcessor(
                new ThreadSafeInMemoryRepository<(string SessionKey, uint ConfigId), IConfigInfoHolder>(),
                essentialsService,
                new ConfigInfoHolderFactory(
                    rdaProcessingTaskGroup,
                    rdaSettingsRepository,
                    new VirtualCalcInfoToVirtualParameterInfoHolderMapper(new ExpressionJsonSerializer(), rdaSettingsRepository)),
                sessionStateNotifier);

            ValidatorServiceFactory = new ValidatorServiceFactory(
                logger,
                essentialsService,
                sessionStateNotifier,
                rdaSettingsRepository,
                new LowRateTelemetryPacketInfoSplitter(),
                new EventSpecialFunctionPacketInfoSplitter(),
                validatedMessageBlockInfoHandler,
                new InvalidDataPurgingStrategy(logger, messageValidatorMetricUpdater),
                new BufferMetricUpdaterFactory(),
                messageValidatorMetricUpdater,
                rdaProcessingTaskGroup);

            SessionStateNotifier = sessionStateNotifier;
        }

        public IValidatorServiceFactory ValidatorServiceFactory { get; }

        /// <summary>
        /// Publishes each session configuration with its restricted parameters and events removed.
        /// </summary>
        public IConfigPacketProcessor ConfigPacketProcessor { get; }

        public ISessionStateNotifier SessionStateNotifier { get; }
    }
}
