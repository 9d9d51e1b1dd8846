/*
 * A single string-in, string-out transform over code, bound in Bootstrap.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

internal interface IParameterTransformer
{
    string Process(string code);
}
