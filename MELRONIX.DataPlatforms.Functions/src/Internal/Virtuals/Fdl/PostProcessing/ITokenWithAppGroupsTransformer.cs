/*
 * Rewrites code using app groups given as an immutable list that implementations cannot change.
 */
using System.Collections.Immutable;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

internal interface ITokenWithAppGroupsTransformer
{
    string Process(string code, IImmutableList<string> appGroups);
}
