/*
 * Pairs the fully transformed function code with the source identifiers its values are read from.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    [ExcludeFromCodeCoverage(Justifications.Trivial)]
    internal class VirtualParameterContext : IVirtualParameterContext
    {
        public VirtualParameterContext(string code, IEnumerable<string> sourceIdentifiers)
        {
            this.Code = code;
            // The given sequence is kept as passed, not copied.
            this.SourceIdentifiers = sourceIdentifiers;
        }

        public string Code { get; }

        public IEnumerable<string> SourceIdentifiers { get; }
    }
}
