/*
 * Holds the cached validation state of one synchro parameter in one session: a single calculation
 * info plus a byte order. It starts as Retry, and Validate, Discard and Retry each stamp the
 * version given.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Validation
{
    internal sealed class SynchroCacheInfo
    {
        public readonly string SessionKey;
        public readonly ushort ParamId;
        public readonly (string, ushort) Key;
        public SynchroCacheInfo(string sessionKey, ushort paramId, long version)
        {
            SessionKey = sessionKey;
            ParamId = paramId;
            Version = version;
            Key = (sessionKey, paramId);
            ValidationResult = ValidationResult.Retry;
            BufferReason = BufferReason.None;
        }
        public long Version { get; private set; }
        public BufferReason BufferReason { get; private set; }
        public ValidationResult ValidationResult { get; private set; }
        /// <summary>
        /// Holds one ParameterCalcInfo, not a list; null until Validate and null again after
        /// Discard or Retry.
        /// </summary>
        public ParameterCalcInfo ParameterCalcInfos { get; private set; }
        /// <summary>
        /// Keeps the enum's default value until Validate, and Discard and Retry do not reset it, so
        /// it can still hold the byte order from an earlier validation.
        /// </summary>
        public ByteOrder ByteOrder { get; private set; }
        public void Validate(ParameterCalcInfo parameterCalcInfos, ByteOrder byteOrder, long version)
        {
            ValidationResult = ValidationResult.Validated;
            ParameterCalcInfos = parameterCalcInfos;
            ByteOrder = byteOrder;
            Version = version;
        }

        public void Discard(long version)
        {
            ValidationResult = ValidationResult.Discard;
            ParameterCalcInfos = null;
            Version = version;
        }

        /// <summary>
        /// Sets BufferReason, which Validate and Discard leave untouched.
        /// </summary>
        public void Retry(BufferReason reason, long version)
        {
            ValidationResult = ValidationResult.Retry;
            BufferReason = reason;
            ParameterCalcInfos = null;
            Version = version;
        }
    }
}
