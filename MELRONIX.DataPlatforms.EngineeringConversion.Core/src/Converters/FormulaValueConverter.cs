/*
 * Converts a number by evaluating an expression adapter with that number bound as its only
 * variable, and turns any failure during evaluation or the result cast into a BusinessException.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters
{
    internal sealed class FormulaValueConverter : BaseValueConverter
    {
        private readonly IExpressionAdapter expression;

        public FormulaValueConverter(string name, IExpressionAdapter expression)
            : base(name)
        {
            this.expression = expression;
        }

        /// <summary>
        /// Converts a double value using the following algorithm:
        /// output = expression(input)
        /// </summary>
        public override double Convert(double input)
        {
            try
            {
                // The input is always bound under the fixed name fconv_dummy, so only a variable
                // of that name in the expression receives it.
                return (double)this.expression.Evaluate(new Dictionary<string, object> { { "fconv_dummy", input } });
            }
            catch
            {
                // Every exception is replaced by this one, whose message carries the adapter's
                // string form and the input value.
                throw new BusinessException($"Failed to evaluate the expression '{this.expression}' with value '{input}'");
            }
        }
    }
}
