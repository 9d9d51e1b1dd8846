/*
 * Holds the cached validation state of one parameter id in one session. It starts as Retry with an
 * empty calculation list, and Validate, Discard or Retry move it to the matching state.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Validation
{
    internal sealed class PeriodicCacheInfo
    {
        public readonly string SessionKey;
        public readonly ushort ParamId;
        /// <summary>
        /// Session and parameter id combined; readonly and set once, so it always matches the two
        /// fields.
        /// </summary>
        public readonly (string, ushort) Key;
        public PeriodicCacheInfo(string sessionKey, ushort paramId, long version)
        { 
            SessionKey = sessionKey;
            ParamId = paramId;
            Version = version;
            Key = (sessionKey, ParamId);
            ValidationResult = ValidationResult.Retry;
            BufferReason = BufferReason.None;
            // An empty array rather than null, here and in Discard and Retry, so
            // ParameterCalcInfos can be enumerated without a null check as long as Validate is
            // given a non-null list.
            ParameterCalcInfos = new ParameterCalcInfo[] {};
        }
        /// <summary>
        /// Set in the constructor and updated with the version passed to Validate, Discard or Retry.
        /// </summary>
        public long Version { get; private set; }
        public ValidationResult ValidationResult { get; private set; }
        public IReadOnlyList<ParameterCalcInfo> ParameterCalcInfos { get; private set; }
        public BufferReason BufferReason { get; private set; }

        /// <summary>
        /// Keeps the caller's list reference as given and leaves BufferReason as it was.
        /// </summary>
        public void Validate(IReadOnlyList<ParameterCalcInfo> parameterCalcInfos, long version)
        {
            ValidationResult = ValidationResult.Validated;
            ParameterCalcInfos = parameterCalcInfos;
            Version = version;
        }

        /// <summary>
        /// BufferReason keeps the value from any earlier Retry; only Retry and the constructor set
        /// it.
        /// </summary>
        public void Discard(long version)
        {
            ValidationResult = ValidationResult.Discard;
            ParameterCalcInfos = new ParameterCalcInfo[] { };
            Version = version;
        }

        public void Retry(BufferReason reason, long version)
        {
            ParameterCalcInfos = new ParameterCalcInfo[] { };
            ValidationResult = ValidationResult.Retry;
            BufferReason = reason;
            Version = version;
        }
    }
}
