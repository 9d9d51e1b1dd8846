/*
 * A string-in, string-out transform over code, bound to SanitiseSemicolonTransformer in Bootstrap.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

internal interface ISanitiseSemicolonTransformer
{
    string Process(string code);
}
