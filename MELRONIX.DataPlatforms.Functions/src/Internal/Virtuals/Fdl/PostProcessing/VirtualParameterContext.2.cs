/*
 * Holds a function's text and its source identifiers, both set once through an internal
 * constructor.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

public record VirtualParameterContext
{
    internal VirtualParameterContext(string functionText, IList<string> sourceIdentifiers)
    {
        FunctionText = functionText;
        // Keeps the caller's list itself, so later changes to that list show here.
        SourceIdentifiers = sourceIdentifiers;
    }

    public string FunctionText { get; }

    public IList<string> SourceIdentifiers { get; }
}
