/*
 * Derives a virtual parameter's RDA permission from the parameters it depends on, not from stored
 * settings.
 */
#nullable enable
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using System.Collections.Generic;
using System.Linq;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Entities
{
    public class VirtualParameterInfoHolder : RdaObjectInfoHolder, IVirtualParameterInfoHolder
    {
        public VirtualParameterInfoHolder(VirtualParameterCalcInfo virtualParameterCalcInfo,
            IList<IParameterInfoHolder> dependentParameters,
            IInMemoryRepository<(string applicationId, uint uniqueId), RdaSettings> rdaInMemoryRepository,
            string sessionKey) : base(rdaInMemoryRepository, sessionKey)
        {
            VirtualParameterCalcInfo = virtualParameterCalcInfo;
            DependentParameters = dependentParameters;
        }

        public VirtualParameterCalcInfo VirtualParameterCalcInfo { get; }
        public IList<IParameterInfoHolder> DependentParameters { get; }

        public override void ProcessRda()
        {
            // Until every dependent parameter has resolved, this stays unprocessed and is retried
            // on the next call.
            if (DependentParameters.Any(x => !x.RdaProcessed))
            {
                return;
            }

            // One restricted dependency restricts the whole: with two dependencies, one
            // Unrestricted and one Restricted, the result is Restricted. With no dependencies both
            // checks pass and the result is Unrestricted.
            if (DependentParameters.Any(x => x.RdaPermissionLevel == Enums.RdaPermission.Restricted))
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
