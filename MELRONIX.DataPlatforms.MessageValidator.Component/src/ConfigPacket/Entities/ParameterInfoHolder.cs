/*
 * Resolves a parameter's RDA permission. Parameters of the CANP app are unrestricted without any
 * lookup; all others follow the setting stored for this session under their app and version id,
 * including the list of individually unlocked names.
 */
#nullable enable
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;
using System.Linq;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Abstractions;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Entities
{
    public class ParameterInfoHolder : RdaObjectInfoHolder, IParameterInfoHolder
    {
        public ParameterInfoHolder(
            ParameterCalcInfo parameterCalcInfo,
            IInMemoryRepository<(string applicationId, uint uniqueId), RdaSettings> rdaInMemoryRepository,
            string sessionKey) : base(rdaInMemoryRepository, sessionKey)
        {
            ParameterCalcInfo = parameterCalcInfo;
        }

        public ParameterCalcInfo ParameterCalcInfo { get; }


        const string CanpAppName = "CANP";
        /// <summary>
        /// The app name check runs before the lookup, so CANP parameters resolve even when no
        /// setting is stored.
        /// </summary>
        public override void ProcessRda()
        {
            // if app name is canp, enable it
            if (ParameterCalcInfo.AppName == CanpAppName)
            {
                RdaPermissionLevel = Enums.RdaPermission.Unrestricted;
                RdaProcessed = true;
                return;
            }

            RdaSettings? rdaSetting = RdaInMemoryRepository.Get(
                (SessionKey, Helpers.ToUniqueId(ParameterCalcInfo.AppId, ParameterCalcInfo.VersionId)));

            // A missing setting leaves the parameter unresolved, and it is tried again on a later
            // call.
            if (rdaSetting is null)
            {
                return;
            }

            // A status value outside these three cases leaves RdaProcessed false, so the parameter
            // stays unresolved.
            switch (rdaSetting.ParameterRdaSettingStatus)
            {
                case ParametersRestrictionStatus.AllRestricted:
                    RdaPermissionLevel = Enums.RdaPermission.Restricted;
                    RdaProcessed = true;
                    break;

                case ParametersRestrictionStatus.AllUnrestricted:
                    RdaPermissionLevel = Enums.RdaPermission.Unrestricted;
                    RdaProcessed = true;
                    break;

                case ParametersRestrictionStatus.Restricted:
                    // Under Restricted, only names listed in UnlockParameters become Unrestricted;
                    // a parameter whose name is absent from that list stays Restricted.
                    if (rdaSetting.UnlockParameters.Contains(ParameterCalcInfo.Name))
                    {
                        RdaPermissionLevel = Enums.RdaPermission.Unrestricted;
                        RdaProcessed = true;
                        break;
                    }
                    RdaPermissionLevel = Enums.RdaPermission.Restricted;
                    RdaProcessed = true;
                    break;
            }
        }
    }
}
