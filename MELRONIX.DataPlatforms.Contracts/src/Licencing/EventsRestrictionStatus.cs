namespace MELRONIX.DataPlatforms.Contracts.Licencing;

/// <summary>
///     Used to determine how events should be restricted. Specifically it is
///     designed to trigger the three possible settings for the ‘EU_EVENT_LOGS’
///     switch. In the case that the switch is off, no events should be used.
///     In there case that the switch is on, all events should be used. When
///     the switch is set to event log only, events with a LOGEVENT="0"
///     attribute should be ignored.
/// </summary>
public enum EventsRestrictionStatus
{
    /// <summary>
    ///     Indicates that events should be restricted
    /// </summary>
    AllRestricted = 0,

    /// <summary>
    ///     Indicates that events should  be unrestricted
    /// </summary>
    AllUnrestricted = 1,

    /// <summary>
    ///     No setting: all events are used
    /// </summary>
    Blank = 2,

    /// <summary>
    ///     Event log only: events with a LOGEVENT="0" attribute are ignored
    /// </summary>
    Event = 3,

    /// <summary>
    ///     Switch off: no events are used
    /// </summary>
    Restricted = 4
}
