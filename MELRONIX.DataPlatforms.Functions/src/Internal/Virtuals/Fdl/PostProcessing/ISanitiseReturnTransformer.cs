/*
 * A string-in, string-out transform over code, bound to SanitiseReturnTransformer in Bootstrap.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

internal interface ISanitiseReturnTransformer
{
    string Process(string code);
}
