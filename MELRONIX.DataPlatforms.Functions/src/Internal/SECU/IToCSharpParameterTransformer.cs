/*
 * A single string-in, string-out transform over code, bound to ToCSharpParameterTransformer.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

internal interface IToCSharpParameterTransformer
{
    string Process(string code);
}
