/*
 * Converts a value by evaluating a formula expression, binding the input under a fixed parameter
 * name. Without an expression the value passes through unchanged. If evaluation fails, a warning
 * is logged and NaN is returned. The reverse conversion is always the identity.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models.Adapters;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    /// <summary>
    /// FormulaConversion
    /// </summary>
    public class FormulaConversion : ConversionBase
    {
        /// <summary>
        /// May be null, in which case Calculate returns its input.
        /// </summary>
        private readonly IExpressionAdapter expression;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaConversion" /> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="units">
        /// The units.
        /// </param>
        /// <param name="formatString">
        ///  The format string
        /// </param>
        public FormulaConversion(
            string name,
            string units,
            string formatString,
            string formula,
            IExpressionAdapter expressionAdapter,
            ILogger logger)
            : base(
                name,
                units,
                formatString,
                logger)
        {
            Formula = formula;
            this.expression = expressionAdapter;
        }

        public string Formula
        {
            get;
        }

        public override double Calculate(double data)
        {
            // A null expression acts as a pass-through, so 5.0 returns 5.0 without logging
            // anything.
            if (this.expression == null)
            {
                return data;
            }

            try
            {
                const string formulaParameterName = "fconv_dummy";
                // The expression sees the input only under the name formulaParameterName. The cast
                // throws unless Evaluate returns a boxed double, and that failure is then caught
                // below.
                return (double)this.expression.Evaluate(new Dictionary<string, object>
                {
                    { formulaParameterName, data }
                });
            }
            catch
            {
                Logger.Warning($"Failed to evaluate the expression '{this.expression}' with value '{data}'");
                // Every exception, including a failed cast, ends here and yields NaN instead of
                // propagating to the caller.
                return double.NaN;
            }
        }

        public override double CalculateRaw(double data)
        {
            // The formula is never inverted, so converting back to raw returns the value
            // unchanged.
            return data;
        }

        public override IValueConversion CreateCopy()
        {
            // The expression is copied through its own CreateCopy, and the null-conditional keeps
            // a null expression null in the copy.
            return new FormulaConversion(Name, Units, FormatString, Formula, this.expression?.CreateCopy(), Logger);
        }
    }
}
