using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

/// <summary>
/// Represents an event within the EventsMap of an EcuParameterDescriptions
/// NOTE: This is an internal tree structure <c>Events</c>, and a public model for <c>EcuParameterDescriptions</c>. 
/// </summary>
public class EcuEvent
{
    /// <summary>
    /// The three W holders refer to conversions and may each be null.
    /// </summary>
    public IdObject? ConvHolderW1 { get; set; }

    public IdObject? ConvHolderW2 { get; set; }

    public IdObject? ConvHolderW3 { get; set; }

    public string? Description { get; set; }

    public EventPriority EventPriority { get; set; }

    public IdObject? IdObject { get; set; }

    public string? Name { get; set; }

    public string? SpecialFunctionName { get; set; }

    /// <summary>
    /// Stays at DateTime.MinValue unless it is set.
    /// </summary>
    public DateTime TempTime { get; set; }
}
