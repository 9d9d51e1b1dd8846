/*
 * Parser contract from string input to CfgParsingResultInfo through the generic IParser, plus an
 * event that hands PgvFailedProcessingEventArgs to subscribers when processing fails.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface ICfgParameterCalcInfoParser : IParser<string, CfgParsingResultInfo>
    {
        event EventHandler<PgvFailedProcessingEventArgs> PgvProcessingFailed;
    }
}
