/*
 * Returns processed code from code and app groups, handing back identifiers through an out
 * parameter.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

internal interface ICodePostProcessor
{
    string Process(string code, out IList<string> identifiers, System.Collections.Immutable.IImmutableList<string> appGroups);
}
