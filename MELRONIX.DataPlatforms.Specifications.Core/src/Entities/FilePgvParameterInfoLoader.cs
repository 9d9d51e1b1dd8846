/*
 * Returns a pgv's parameter list by passing its id to the parser and handing back the parser's
 * PgvParameterInfos unchanged.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities;

public class FilePgvParameterInfoLoader(IPgvParameterInfoParser pgvParameterInfoParser) : IPgvParameterInfoLoader
{
    public IReadOnlyList<PgvParameterInfo> Get(string pgvId)
    {
        var parsed = pgvParameterInfoParser.Parse(pgvId);
        return parsed.PgvParameterInfos;
    }
}
