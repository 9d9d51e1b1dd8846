/*
 * Manages RDA settings registration for each session. InitialiseRdaValidatorForSession runs the
 * loader's setup at most once per session key. Execute needs a PGV-processed trigger and an
 * RDA-checksum trigger, loads settings from both, and stores them under the session key and a
 * unique id built from app and version ids. ClearRdaInfoForSession clears the loader, drops the
 * stored settings and resets the initialised flag, so the session can be initialised again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Licencing;
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration
{
    public class RdaRegistrationAction : IRdaRegistrationAction
    {
        #region Private Fields

        private readonly IInMemoryRepository<(string SessionKey, uint UniqueId), RdaSettings>
            rdaSettingsRepository;
        private readonly IRdaSettingsLoader rdaSettingsLoader;
        private readonly ILogger logger;
        /// <summary>
        /// Used as a set of initialised session keys; the bool value is ignored.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> rdaSessionInitialised = new ();

        #endregion Private Fields
        #region Public Constructors

        public RdaRegistrationAction(
            IInMemoryRepository<(string SessionKey, uint UniqueId), RdaSettings> rdaSettingsRepository,
            IRdaSettingsLoader rdaSettingsLoader,
            ILogger logger)
        {
            this.rdaSettingsRepository = rdaSettingsRepository;
            this.rdaSettingsLoader = rdaSettingsLoader;
            this.logger = logger;
        }

        #endregion Public Constructors
        #region Public Methods

        public void InitialiseRdaValidatorForSession(string sessionKey)
        {
            // TryAdd is atomic, so among concurrent callers for the same key only one goes on to
            // initialise the loader.
            if (!rdaSessionInitialised.TryAdd(sessionKey, true))
            {
                return;
            }

            rdaSettingsLoader.InitialiseRdaValidatorForSession(sessionKey);
        }

        /// <summary>
        /// Only the first trigger of each required type is used and any others are ignored; if
        /// either type is missing, ArgumentException is thrown before anything is loaded.
        /// </summary>
        public void Execute(IReadOnlyList<IRdaProcessingTrigger> triggersList)
        {
            var pgvProcessedTrigger = triggersList
                .FirstOrDefault(i => i is PgvProcessedTrigger) as PgvProcessedTrigger;
            var rdaCheckSumCapturedTrigger = triggersList
                .FirstOrDefault(i => i is RdaCheckSumCapturedTrigger) as RdaCheckSumCapturedTrigger;
            if (pgvProcessedTrigger == null || rdaCheckSumCapturedTrigger == null)
            {
                throw new ArgumentException("RDA processing triggers can't be null");
            }

            try
            {
                // The session key, app id, version id and checksum come from the checksum trigger,
                // while the app name and owner id come from the PGV trigger, with the owner id
                // cast to uint.
                var rdaSettings = rdaSettingsLoader.Get(
                    rdaCheckSumCapturedTrigger.SessionKey,
                    new RdaLoaderInfo(
                        Helpers.ToUniqueId(rdaCheckSumCapturedTrigger.AppId, rdaCheckSumCapturedTrigger.VersionId),
                        pgvProcessedTrigger.AppName,
                        rdaCheckSumCapturedTrigger.Checksum,
                        (uint)pgvProcessedTrigger.OwnerId));

                // AddOrUpdate replaces any settings already stored for the same session and unique
                // id.
                rdaSettingsRepository.AddOrUpdate((rdaCheckSumCapturedTrigger.SessionKey,
                        Helpers.ToUniqueId(rdaCheckSumCapturedTrigger.AppId, rdaCheckSumCapturedTrigger.VersionId)),
                    rdaSettings);

                // The X4 format prints each id as four hex digits; this message uses the PGV
                // trigger's ids, while the repository key above uses the checksum trigger's ids.
                this.logger.Info(
                    $"PGV {pgvProcessedTrigger.VersionId:X4}:{pgvProcessedTrigger.AppId:X4} successfully registered with checksum: {rdaCheckSumCapturedTrigger.Checksum}");
            }
            catch (Exception exception)
            {
                // The failure is logged and then rethrown so the caller still sees it; if the
                // loader threw, the repository was not updated.
                this.logger.Error(
                    $"PGV {pgvProcessedTrigger.VersionId:X4}:{pgvProcessedTrigger.AppId:X4} registration FAILED with checksum: {rdaCheckSumCapturedTrigger.Checksum}\n{exception.Message}");
                throw;
            }
        }

        public void ClearRdaInfoForSession(string sessionKey)
        {
            rdaSettingsLoader.ClearRdaSettingsForSession(sessionKey);
            rdaSettingsRepository.RemoveAllMatchingKeys(
                key => key.SessionKey == sessionKey);
            // Removing the flag lets a later InitialiseRdaValidatorForSession call for this key
            // run the loader again.
            rdaSessionInitialised.TryRemove(sessionKey, out _);
        }

        #endregion Public Methods
    }
}
