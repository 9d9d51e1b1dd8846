/*
 * Event payload that lists the process infos newly marked essential in one configuration pass,
 * with the time the set was raised.
 */
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

public class RdaEssentialPgvSet
{
    public RdaEssentialPgvSet(IReadOnlyList<ProcessInfo> processingInfo, DateTime dateTime)
    {
        this.ProcessingInfo = processingInfo;
        this.DateTime = dateTime;
    }

    public IReadOnlyList<ProcessInfo> ProcessingInfo { get; }
    public DateTime DateTime { get; }
}
