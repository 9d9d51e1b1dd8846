/*
 * Resolves an event definition's RDA permission from the setting stored for this session under the
 * event's app and version id.
 */
#nullable enable
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Entities
{
    public class EventInfoHolder : RdaObjectInfoHolder, IEventInfoHolder
    {
        public EventInfoHolder(
            EventDescriptionInfo eventDescription, 
            IInMemoryRepository<(string applicationId, uint uniqueId), RdaSettings> rdaInMemoryRepository,
            string sessionKey) : base(rdaInMemoryRepository, sessionKey)
        {
            EventDescription = eventDescription;
        }

        public EventDescriptionInfo EventDescription { get; }

        /// <summary>
        /// With no stored setting, RdaProcessed stays false and the permission keeps its default of
        /// Restricted, so the owning configuration retries on its next checksum signal.
        /// </summary>
        public override void ProcessRda()
        {
            RdaSettings? rdaSetting = 
                RdaInMemoryRepository.Get((SessionKey, Helpers.ToUniqueId(EventDescription.AppId, EventDescription.VersionId)));

            if (rdaSetting is null)
            {
                return;
            }

            // Only the Restricted status restricts the event; any other status value makes it
            // Unrestricted.
            if (rdaSetting.EventRdaSettingStatus == EventsRestrictionStatus.Restricted)
            {
                RdaPermissionLevel = Enums.RdaPermission.Restricted;
                RdaProcessed = true;
                return;
            }

            RdaPermissionLevel = Enums.RdaPermission.Unrestricted;
            RdaProcessed = true;
        }
    }
}
