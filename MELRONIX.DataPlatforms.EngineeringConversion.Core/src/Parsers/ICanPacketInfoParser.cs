using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

/// <summary>
/// Public, unlike the other packet parser interfaces here, which are internal.
/// </summary>
public interface ICanPacketInfoParser
{
    /// <summary>
    /// Returns a list, so a single validated packet may yield zero or several CAN DTOs.
    /// </summary>
    IReadOnlyList<CanPacketDto> Parse(ValidatedCanPacketInfo obj);
}
