/*
 * Returns transformed code and, through out parameters, a list of source identifiers and a token
 * replacement map, which any normal return must assign.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

internal interface ISourceIdentifierTransformer
{
    string Process(string code, out IList<string> sourceIdentifiers, out IDictionary<string, string> replacementTokens);
}
