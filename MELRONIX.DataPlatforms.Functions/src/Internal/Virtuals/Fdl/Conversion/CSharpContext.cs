/*
 * Holds metadata as an ordered list of key-value pairs that can repeat keys.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion
{
    internal sealed class CSharpContext
    {
        public List<KeyValuePair<string, string>> Metadata { get; private set; } = new List<KeyValuePair<string, string>>();
    }
}
