using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal interface ISynchroPacketInfoParser
{
    /// <summary>
    /// SynchroPacketInfoParser returns at most one DTO, and an empty list on failure.
    /// </summary>
    IReadOnlyList<SynchroDataPacketDto> Parse(ValidatedSynchroPacketInfo obj);
}
