/*
 * Pairs converted code text with metadata, where each key maps to a list of strings.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.Conversion;

internal record FdlConversionResult(
    string Code,
    List<KeyValuePair<string, List<string>>> Metadata);
