/*
 * Parser contract from string input to PgvParsingResultInfo, with a separate entry that returns
 * only a PgvHeaderInfo and a variant that also takes a comms path and an array of ParameterInfo
 * entries.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.Specifications.Core.Abstractions
{
    public interface IPgvParameterInfoParser : IParser<string, PgvParsingResultInfo>
    {
        PgvHeaderInfo ParseHeader(string input);

        PgvParsingResultInfo ParseWithCommsPath(string input, string commsPath, ParameterInfo[] cfgParameterInfos);
    }
}
