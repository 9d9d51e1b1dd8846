/*
 * Immutable description of one event, covering its id, text, priority, conversion names and group.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    public class EventDefinition
    {
        public EventDefinition(
            ushort eventId,
            string description,
            EventPriority eventPriorityType,
            string[] conversions,
            string groupName)
        {
            EventId = eventId;
            Description = description;
            EventPriorityType = eventPriorityType;
            Conversions = conversions;
            GroupName = groupName;
        }

        #region Public Properties

        public string[] Conversions
        {
            get;
        }

        public string Description
        {
            get;
        }

        public ushort EventId
        {
            get;
        }

        public EventPriority EventPriorityType
        {
            get;
        }

        public string GroupName
        {
            get;
        }

        /// <summary>
        /// Formats the id as four uppercase hex digits and joins it to the group name, so event id
        /// 26 in group "Core" gives "001A:Core".
        /// </summary>
        public string UniqueId => $"{EventId:X4}:{GroupName}";

        #endregion
    }
}
