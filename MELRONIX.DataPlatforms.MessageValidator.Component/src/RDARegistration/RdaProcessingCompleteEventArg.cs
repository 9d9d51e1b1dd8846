/*
 * Event payload for completion: the process infos not yet reported as complete, plus the time of
 * the report.
 */
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

public class RdaProcessingCompleteEventArg
{
    public RdaProcessingCompleteEventArg(IReadOnlyList<ProcessInfo> processedKeys, DateTime dateTime)
    {
        this.ProcessedInfo = processedKeys;
        this.DateTime = dateTime;
    }

    public IReadOnlyList<ProcessInfo> ProcessedInfo { get; }
    public DateTime DateTime { get; }
}
