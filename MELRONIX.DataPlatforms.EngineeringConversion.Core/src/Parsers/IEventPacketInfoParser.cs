using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal interface IEventPacketInfoParser
{
    /// <summary>
    /// Returns a list, so one event packet can yield none or several DTOs.
    /// </summary>
    IReadOnlyList<EventPacketDto> Parse(ValidatedEventPacketInfo obj);
}
