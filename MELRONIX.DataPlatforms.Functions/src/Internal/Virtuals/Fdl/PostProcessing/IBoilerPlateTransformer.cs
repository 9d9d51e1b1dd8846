/*
 * A string-in, string-out transform over code, bound to BoilerPlateTransformer in Bootstrap.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

internal interface IBoilerPlateTransformer
{
    string Process(string code);
}
