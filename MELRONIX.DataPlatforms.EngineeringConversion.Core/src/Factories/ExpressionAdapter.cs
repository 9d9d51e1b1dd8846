/*
 * Wraps one compiled NCalc expression so it can be evaluated repeatedly with different parameters.
 * The constructor rejects text that is empty or lacks the parameter name. Evaluate locks because
 * the parameters are set on the shared expression just before it is evaluated.
 */
using System;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using NCalc;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Factories
{
    internal sealed class ExpressionAdapter : IExpressionAdapter
    {
        public const string ExpressionParameterName = "fconv_dummy";
        private readonly object @lock = new object();
        private readonly NCalc.Expression expression;

        public ExpressionAdapter(string functionExpression)
        {
            if (string.IsNullOrEmpty(functionExpression))
            {
                throw new ArgumentNullException(functionExpression);
            }

            // This is a plain substring test, so text in which the name appears only as part of a
            // longer identifier also passes.
            if (!functionExpression.Contains(ExpressionParameterName))
            {
                throw new ArgumentException(ExpressionParameterName);
            }

            var nCalcExpr = NCalc.Expression.Compile(functionExpression, false);
            expression = new NCalc.Expression(nCalcExpr);
            expression.EvaluateFunction += (HandleExpressionEvaluatingFunction);
        }

        public object Evaluate(IDictionary<string, object> parameters = null)
        {
            lock (@lock)
            {
                // A Dictionary<string, object> is used as is, any other dictionary is copied, and
                // null clears the parameters.
                expression.Parameters = parameters as Dictionary<string, object> ?? (parameters == null ? null : new Dictionary<string, object>(parameters));
                return expression.Evaluate();
            }
        }

        /// <summary>
        /// Supplies floor; for any other name, Result is left unset.
        /// </summary>
        private static void HandleExpressionEvaluatingFunction(string name, FunctionArgs args)
        {
            if (name == "floor")
            {
                args.Result = Math.Floor((double)args.Parameters[0].Evaluate());
            }
        }
    }
}
