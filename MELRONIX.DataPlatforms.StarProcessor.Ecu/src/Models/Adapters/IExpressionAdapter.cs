/*
 * Contract for evaluating a prepared expression with optional named parameters, and for copying
 * it.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models.Adapters;

public interface IExpressionAdapter
{
    IExpressionAdapter CreateCopy();

    object Evaluate(IDictionary<string, object> parameters = null);
}
