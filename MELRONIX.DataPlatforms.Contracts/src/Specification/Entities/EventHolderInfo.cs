/*
 * Pairs an event holder identifier string with an IBaseConversionInfo conversion, both stored as
 * given in readonly fields.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class EventHolderInfo
{
    public readonly IBaseConversionInfo Conversion;
    public readonly string Identifier;

    public EventHolderInfo(string identifier, IBaseConversionInfo conversion)
    {
        Identifier = identifier;
        Conversion = conversion;
    }
}
