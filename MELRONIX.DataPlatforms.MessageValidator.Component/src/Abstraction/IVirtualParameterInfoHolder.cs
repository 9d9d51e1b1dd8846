/*
 * Wraps a virtual parameter's calculation info with the parameter holders it depends on, plus the
 * same RDA members as the parameter and event holders.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System.Collections.Generic;
    using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
    using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;

    public interface IVirtualParameterInfoHolder
    {
        VirtualParameterCalcInfo VirtualParameterCalcInfo { get; }

        IList<IParameterInfoHolder> DependentParameters { get; }

        bool RdaProcessed { get; }

        RdaPermission RdaPermissionLevel { get; }

        void ProcessRda();
    }
}
