/*
 * A string-in, string-out generation step with the same shape as IExpressionCodeGenerator.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.SECU;

internal interface IInternalExpressionCodeGenerator
{
    string Generate(string code);
}
