/*
 * Converts an IExpression to a JSON string and back again.
 */
namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

public interface IExpressionJsonSerializer
{
    string Serialize(IExpression expression);

    IExpression Deserialize(string json);
}
