/*
 * A public string-in, string-out generator over code.
 */
namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

public interface IExpressionCodeGenerator
{
    string Generate(string code);
}
