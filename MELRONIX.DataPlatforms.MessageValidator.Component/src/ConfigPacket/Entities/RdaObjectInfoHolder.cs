/*
 * Base state shared by the RDA holders: the settings repository and session key used for lookups,
 * plus the permission level and processed flag that each subclass's ProcessRda sets.
 */
#nullable enable
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Licencing;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Entities
{
    public abstract class RdaObjectInfoHolder
    {
        protected readonly IInMemoryRepository<(string applicationId, uint uniqueId), RdaSettings> RdaInMemoryRepository;
        protected readonly string SessionKey;
        public abstract void ProcessRda();
        /// <summary>
        /// Defaults to Restricted, so a holder that has not resolved yet reads as restricted.
        /// </summary>
        public Enums.RdaPermission RdaPermissionLevel { get; protected set; } =
            Enums.RdaPermission.Restricted;

        protected RdaObjectInfoHolder(IInMemoryRepository<(string applicationId, uint uniqueId), RdaSettings> rdaInMemoryRepository, string sessionKey)
        {
            RdaInMemoryRepository = rdaInMemoryRepository;
            SessionKey = sessionKey;
        }

        /// <summary>
        /// False until a subclass finds enough information to decide; the configuration holder
        /// keeps retrying while any holder reads false.
        /// </summary>
        public bool RdaProcessed { get; protected set; } = false;
    }
}
