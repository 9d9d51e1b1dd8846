/*
 * Payload of the default-checksum report. It carries the report time, the keys whose trigger
 * action had run by then, and the keys found unexecuted, which that pass registered with a fixed
 * checksum wherever it held their trigger.
 */
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

public class RegistrationInfo
{
    public RegistrationInfo(
        DateTime dateTime,
        IReadOnlyList<RegisteringAppInfo> registeredInfo,
        IReadOnlyList<RegisteringAppInfo> unregisteredInfo)
    {
        this.DateTime = dateTime;
        this.RegisteredInfo = registeredInfo;
        this.UnregisteredInfo = unregisteredInfo;
    }

    public DateTime DateTime { get; }
    public IReadOnlyList<RegisteringAppInfo> RegisteredInfo { get; }
    public IReadOnlyList<RegisteringAppInfo> UnregisteredInfo { get; }
}
