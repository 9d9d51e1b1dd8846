/*
 * Processing context that adds an event description info for event data.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator;

public interface IEventDataProcessingContext : IProcessingContext
{
    EventDescriptionInfo EventDescriptionInfo { get; }
}
