/*
 * Wraps a parameter's calculation info with RDA state; ProcessRda, RdaProcessed and
 * RdaPermissionLevel have the same shape as on the event and virtual parameter holders.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
    using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;

    public interface IParameterInfoHolder
    {
        ParameterCalcInfo ParameterCalcInfo { get; }

        bool RdaProcessed { get; }

        RdaPermission RdaPermissionLevel { get; }

        void ProcessRda();
    }
}
