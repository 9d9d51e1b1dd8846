using System;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using Mapper = MELRONIX.Streaming.OpenData.EventPriority;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.Mappers;

/// <summary>
/// One-to-one mapping of event priorities; any value outside the six known ones throws
/// ArgumentOutOfRangeException.
/// </summary>
public static class EventPriorityMapper
{
    public static Mapper Map(EventPriority source)
    {
        return source switch
               {
                   EventPriority.NoNonsense => Mapper.NoNonsense,
                   EventPriority.NonTrivial => Mapper.NonTrivial,
                   EventPriority.Serious => Mapper.Serious,
                   EventPriority.Urgent => Mapper.Urgent,
                   EventPriority.Imperative => Mapper.Imperative,
                   EventPriority.PoliceShouldBeCalled => Mapper.PoliceShouldBeCalled,
                   _ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
               };
    }
}
