/*
 * Wraps an event description with RDA state: ProcessRda takes no arguments and returns nothing,
 * while RdaProcessed and RdaPermissionLevel expose the resulting state.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
    using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;

    public interface IEventInfoHolder
    {
        EventDescriptionInfo EventDescription { get; }

        bool RdaProcessed { get; }

        RdaPermission RdaPermissionLevel { get; }

        void ProcessRda();
    }
}
