/*
 * Routes CFG and PGV processing and all lookups to a per-session IEssentialsService held in a
 * thread-safe repository keyed by session key, and re-raises that service's events as its own. The
 * processing calls create the session service through the factory when none exists yet. Lookups
 * for an unknown session create nothing and return null, an empty collection or big endian
 * instead. PurgeSessionInfo removes the session's service, after which lookups fall back to those
 * defaults and the next processing call creates a new service.
 */
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Specifications.Core
{
    public class SessionBasedInMemoryEssentialsService(IEssentialServiceFactory essentialServiceFactory) : ISessionBasedEssentialsService
    {
        /// <summary>
        /// Session key to the service holding that session's merged data.
        /// </summary>
        private readonly ThreadSafeInMemoryRepository<string, IEssentialsService> essentialServicesRepository = new();

        public event EventHandler<SessionCfgProcessedEventArgs>? CfgProcessed;

        public event EventHandler<SessionCfgProcessingFailedEventArgs>? CfgProcessingFailed;

        public event EventHandler<SessionPgvProcessedEventArgs>? PgvProcessed;

        public event EventHandler<SessionPgvProcessingFailedEventArgs>? PgvProcessingFailed;

        public void ProcessCfg(string sessionKey, uint configId, CancellationToken cancellationToken)
        {
            IEssentialsService? service = essentialServicesRepository.Get(sessionKey);
            if (service == null)
            {
                service = essentialServiceFactory.Create(sessionKey);
                _ = essentialServicesRepository.AddOrUpdate(sessionKey, service);
            }
            // Removing before adding leaves exactly one subscription per handler however often a
            // session is processed, so each event is relayed once.
            service.CfgProcessed -= EssentialService_CfgProcessed;
            service.CfgProcessed += EssentialService_CfgProcessed;
            service.CfgProcessingFailed -= EssentialService_CfgProcessingFailed;
            service.CfgProcessingFailed += EssentialService_CfgProcessingFailed;
            // CFG processing also relays PGV failures, since a session service may report PGV
            // failures raised while it loads a CFG.
            service.PgvProcessingFailed -= EssentialService_PgvProcessingFailed;
            service.PgvProcessingFailed += EssentialService_PgvProcessingFailed;
            // Exceptions thrown by the session service reach the caller after any failure event
            // has been relayed.
            service.ProcessCfg(configId, cancellationToken);
        }

        public void ProcessPgv(string sessionKey, PgvFindingOption pgvHeaderVersion, CancellationToken cancellationToken)
        {
            IEssentialsService? service = essentialServicesRepository.Get(sessionKey);
            if (service == null)
            {
                service = essentialServiceFactory.Create(sessionKey);
                _ = essentialServicesRepository.AddOrUpdate(sessionKey, service);
            }
            service.PgvProcessed -= EssentialService_PgvProcessed;
            service.PgvProcessed += EssentialService_PgvProcessed;
            service.PgvProcessingFailed -= EssentialService_PgvProcessingFailed;
            service.PgvProcessingFailed += EssentialService_PgvProcessingFailed;
            // Only the PGV events are wired here; CFG events of a session are relayed once
            // ProcessCfg has run for it.
            service.ProcessPgv(pgvHeaderVersion, cancellationToken);
        }

        public EventDescriptionInfo? ProvideEventDescriptionInfo(string sessionKey, ushort id)
        {
            IEssentialsService? service = essentialServicesRepository.Get(sessionKey);
            return service?.ProvideEventDescriptionInfo(id);
        }

        public IReadOnlyList<ParameterCalcInfo> ProvidePeriodicInfo(string sessionKey, ushort paramId)
        {
            IEssentialsService? service = essentialServicesRepository.Get(sessionKey);
            // An unknown session gets the shared empty array instead of a new list.
            return service?.ProvidePeriodicInfo(paramId) ?? Array.Empty<ParameterCalcInfo>();
        }

        public ByteOrder ProviderByteOrder(string sessionKey, byte controllerId, uint bufferStartAddress, uint bufferEndAddress)
        {
            IEssentialsService? service = essentialServicesRepository.Get(sessionKey);
            // Big endian is also the answer when no service exists for the session.
            return service?.ProviderByteOrder(controllerId, bufferStartAddress, bufferEndAddress) ?? ByteOrder.BigEndian;
        }

        public SortedDictionary<uint, List<ParameterCalcInfo>> ProvideRowInfo(string sessionKey, byte controllerId)
        {
            IEssentialsService? service = essentialServicesRepository.Get(sessionKey);
            return service?.ProvideRowInfo(controllerId) ?? new SortedDictionary<uint, List<ParameterCalcInfo>>();
        }

        /// <summary>
        /// Each relay keeps the event args as they are, so the session key in them still identifies
        /// the source while the sender becomes this object.
        /// </summary>
        private void EssentialService_CfgProcessingFailed(object? sender, SessionCfgProcessingFailedEventArgs e)
        {
            CfgProcessingFailed?.Invoke(this, e);
        }

        private void EssentialService_PgvProcessingFailed(object? sender, SessionPgvProcessingFailedEventArgs e)
        {
            PgvProcessingFailed?.Invoke(this, e);
        }

        private void EssentialService_PgvProcessed(object? sender, SessionPgvProcessedEventArgs e)
        {
            PgvProcessed?.Invoke(this, e);
        }

        private void EssentialService_CfgProcessed(object? sender, SessionCfgProcessedEventArgs e)
        {
            CfgProcessed?.Invoke(this, e);
        }

        public void PurgeSessionInfo(string sessionKey)
        {
            IEssentialsService? service = essentialServicesRepository.Get(sessionKey);
            if (service != null)
            {
                // The processed-event relays are detached before the service is dropped, so it no
                // longer raises those events through this object.
                service.PgvProcessed -= EssentialService_PgvProcessed;
                service.CfgProcessed -= EssentialService_CfgProcessed;
            }
            // Remove is called even when no service was found for the key.
            essentialServicesRepository.Remove(sessionKey);
        }
    }
}
