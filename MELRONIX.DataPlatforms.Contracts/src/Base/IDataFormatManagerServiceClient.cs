/*
 * Translates, per data source, between ulong data format ids and what they stand for: a read-only
 * list of parameter names, or an event key.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Contracts.Base;

public interface IDataFormatManagerServiceClient
{
    ulong GetParameterDataFormatId(string dataSource, IReadOnlyList<string> parameters);
    IReadOnlyList<string> GetParametersList(string dataSource, ulong dataFormat);
    ulong GetEventDataFormatId(string dataSource, string eventKey);
    string GetEventIdentifier(string dataSource, ulong dataFormat);
}
