/*
 * Translates contract formula types into the streaming FormulaType, aliased as Mapper; CSharp maps
 * to Csharp, and any value not listed throws ArgumentOutOfRangeException.
 */
using System;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using Mapper = MELRONIX.Streaming.OpenData.FormulaType;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.Mappers;

public static class FormulaTypeMapper
{
    public static Mapper Map(FormulaType source)
    {
        return source switch
               {
                   FormulaType.Unspecified => Mapper.Unspecified,
                   FormulaType.Fdl => Mapper.Fdl,
                   FormulaType.CSharp => Mapper.Csharp,
                   _ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
               };
    }
}
