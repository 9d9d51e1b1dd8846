using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal interface IRowPacketInfoParser
{
    /// <summary>
    /// Each row DTO is paired with its error packets, and that list is empty when there are none.
    /// </summary>
    IReadOnlyList<(RowDataPacketDto, IReadOnlyList<ErrorPacketDto>)> Parse(ValidatedRowPacketInfo obj);
}
