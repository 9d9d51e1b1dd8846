/*
 * Holds the cached validation state of one controller's address range in one session. It starts as
 * Retry with an empty calculation list, and Validate, Discard or Retry move it to the matching
 * state, each stamping the version passed in.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Validation
{
    internal sealed class RowCacheInfo
    {
        public readonly string SessionKey;
        public readonly byte ControllerId;
        public readonly uint StartAddress;
        public readonly uint EndAddress;
        /// <summary>
        /// Session, controller id, start and end address together, so two ranges sharing a start
        /// but not an end get different keys; for example (s, 3, 0x100, 0x1FF) and (s, 3, 0x100,
        /// 0x2FF) are distinct.
        /// </summary>
        public readonly (string, byte, uint, uint) Key;
        public RowCacheInfo(string sessionKey, byte controllerId, uint startAddress, uint endAddress, long version)
        {
            SessionKey = sessionKey;
            ControllerId = controllerId;
            StartAddress = startAddress;
            EndAddress = endAddress;
            Version = version;
            Key = (sessionKey, controllerId, startAddress, endAddress);
            ValidationResult = ValidationResult.Retry;
            // Starts empty rather than null, as it is after Discard and Retry.
            ParameterCalcInfos = new ParameterCalcInfo[] { };
            BufferReason = BufferReason.None;
        }
        public long Version { get; private set; }
        public ValidationResult ValidationResult { get; private set; }
        public BufferReason BufferReason { get; private set; }
        public IReadOnlyList<ParameterCalcInfo> ParameterCalcInfos { get; private set; }

        /// <summary>
        /// Stores the given list reference as is and leaves BufferReason unchanged.
        /// </summary>
        public void Validate(IReadOnlyList<ParameterCalcInfo> parameterCalcInfos, long version)
        {
            ValidationResult = ValidationResult.Validated;
            ParameterCalcInfos = parameterCalcInfos;
            Version = version;
        }

        /// <summary>
        /// Empties the calculation list; BufferReason keeps its last Retry value.
        /// </summary>
        public void Discard(long version)
        {
            ValidationResult = ValidationResult.Discard;
            ParameterCalcInfos = new ParameterCalcInfo[] { };
            Version = version;
        }

        /// <summary>
        /// The only place BufferReason changes after construction; the validator forwards it when
        /// it buffers a row again.
        /// </summary>
        public void Retry(BufferReason reason, long version)
        {
            ParameterCalcInfos = new ParameterCalcInfo[] { };
            ValidationResult = ValidationResult.Retry;
            BufferReason = reason;
            Version = version;
        }
    }
}
