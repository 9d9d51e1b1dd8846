/*
 * Maps one token string to a replacement string.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

internal interface ITokenTransformer
{
    string Process(string token);
}
