/*
 * Holds the cached validation state of one event id within one session. A new entry starts as
 * Retry with no description, and Validate, Discard or Retry move it to the matching state, each
 * stamping the version given.
 */
using MELRONIX.DataPlatforms.Contracts.MessageValidator;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Validation
{
    internal sealed class EventCacheInfo
    {
        public readonly string SessionKey;
        public readonly ushort EventId;
        /// <summary>
        /// Pairs session and event id in one value that compares by content, as value tuples do;
        /// both parts are readonly, so it always matches the two fields.
        /// </summary>
        public readonly (string, ushort) Key;
        public EventCacheInfo(string sessionKey, ushort eventId, long version)
        {
            SessionKey = sessionKey;
            EventId = eventId;
            Version = version;
            Key = (sessionKey, EventId);
            ValidationResult = ValidationResult.Retry;
            BufferReason = BufferReason.None;
            EventDescriptionInfo = null;
        }
        public long Version { get; private set; }
        public ValidationResult ValidationResult { get; private set; }
        public EventDescriptionInfo EventDescriptionInfo { get; private set; }
        public BufferReason BufferReason { get; private set; }

        /// <summary>
        /// Leaves BufferReason unchanged, so after an earlier Retry it still holds that reason.
        /// </summary>
        public void Validate(EventDescriptionInfo eventDescriptionInfo, long version)
        {
            ValidationResult = ValidationResult.Validated;
            EventDescriptionInfo = eventDescriptionInfo;
            Version = version;
        }

        /// <summary>
        /// Clears the description so a discarded entry holds none; BufferReason stays as last set.
        /// </summary>
        public void Discard(long version)
        {
            ValidationResult = ValidationResult.Discard;
            EventDescriptionInfo = null;
            Version = version;
        }

        /// <summary>
        /// The only method that sets BufferReason; the validator passes it to BufferToRetry when it
        /// reads a Retry state.
        /// </summary>
        public void Retry(BufferReason reason, long version)
        {
            EventDescriptionInfo = null;
            ValidationResult = ValidationResult.Retry;
            BufferReason = reason;
            Version = version;
        }

    }
}
