using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
    /// <summary>
    /// Maps one processor event to its contract description.
    /// </summary>
    public interface IEventDescriptionInfoMapper
    {
        EventDescriptionInfo Map(EcuEvent source);
    }
}
