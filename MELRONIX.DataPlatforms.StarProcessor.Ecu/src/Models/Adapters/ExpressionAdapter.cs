/*
 * Wraps an NCalc expression whose text must contain fconv_dummy; it is compiled once in the
 * constructor and evaluated with caller-supplied parameters. Evaluate is serialized by a lock
 * because every call replaces the Parameters of the one shared Expression. CreateCopy builds an
 * independent adapter from the same text. A floor function is supplied through the
 * EvaluateFunction handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NCalc;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models.Adapters;

public class ExpressionAdapter : IExpressionAdapter
{
    public const string ExpressionParameterName = "fconv_dummy";
    private readonly string functionExpression;
    private readonly Expression expression;
    private readonly object @lock = new();

    public ExpressionAdapter(string functionExpression)
    {
        this.functionExpression = functionExpression;

        if (string.IsNullOrEmpty(functionExpression))
        {
            throw new ArgumentNullException(functionExpression);
        }

        if (!functionExpression.Contains(ExpressionParameterName))
        {
            throw new ArgumentException(ExpressionParameterName);
        }

        var compiledExpression = Expression.Compile(functionExpression, false);
        expression = new Expression(compiledExpression);
        expression.EvaluateFunction += HandleExpressionEvaluatingFunction;
    }

    public IExpressionAdapter CreateCopy() => new ExpressionAdapter(functionExpression);

    public object Evaluate(IDictionary<string, object> parameters = null)
    {
        lock (@lock)
        {
            // A Dictionary<string, object> is assigned as is; any other IDictionary is copied
            // first. Null leaves the expression with no parameters.
            expression.Parameters = parameters != null
                ? parameters as Dictionary<string, object> ?? parameters.ToDictionary(x => x.Key, y => y.Value)
                : null;

            return expression.Evaluate();
        }
    }

    private static void HandleExpressionEvaluatingFunction(string name, FunctionArgs args)
    {
        if (name == "floor")
        {
            // Only floor is handled here. Its single argument is evaluated and unboxed as double,
            // so it must produce a double.
            args.Result = Math.Floor((double)args.Parameters[0].Evaluate());
        }
    }
}
