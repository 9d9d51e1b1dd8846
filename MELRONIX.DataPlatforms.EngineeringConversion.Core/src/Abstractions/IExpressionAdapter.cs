using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions
{
    /// <summary>
    /// Adapts an expression evaluation engine, it should be able to handle all linear and non linear expression methods
    /// </summary>
    public interface IExpressionAdapter
    {
        /// <summary>
        /// Evaluates the expression using the given parameters dictionary
        /// </summary>
        /// <param name="parameters">Parameters for evaluating the expression</param>
        object Evaluate(IDictionary<string, object> parameters = null);
    }
}
