/*
 * Collects the event parameter holders and the list of events.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class EventDescription
{
    public List<IdObject>? EventParamHolderList { get; set; }

    public List<EcuEvent>? EventsMap { get; set; }
}
