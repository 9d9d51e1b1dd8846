/*
 * Translates contract event priorities into the streaming EventPriority, aliased as Mapper, with
 * each value going to the value of the same name. Any input not listed, such as an out-of-range
 * integer cast to the enum, throws ArgumentOutOfRangeException.
 */
using System;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using Mapper = MELRONIX.Streaming.OpenData.EventPriority;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.Mappers;

public static class EventPriorityMapper
{
    public static Mapper Map(EventPriority source)
    {
        return source switch
               {
                   EventPriority.Unspecified => Mapper.Unspecified,
                   EventPriority.Critical => Mapper.Critical,
                   EventPriority.High => Mapper.High,
                   EventPriority.Medium => Mapper.Medium,
                   EventPriority.Low => Mapper.Low,
                   EventPriority.Debug => Mapper.Debug,
                   _ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
               };
    }
}
