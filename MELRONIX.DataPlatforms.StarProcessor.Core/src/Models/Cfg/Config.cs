/*
 * Top-level container for one parsed configuration. It keeps the identifier both as the given hex
 * text and as a 64-bit number, one optional object per section, and a list of validation failures.
 * The sections start null and are filled in separately.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class Config
{
    public Config(string configIdHex)
    {
        ConfigIdHex = configIdHex;
        // Parsed in base 16, so "1A" gives 26; text that is not hex throws a FormatException.
        ConfigId = Convert.ToUInt64(configIdHex, 16);
    }

    public ConfigCanParameterSection? CanParametersSection { get; set; }

    public ConfigChannelSection? ChannelSection { get; set; }

    public ulong ConfigId { get; set; }

    public string ConfigIdHex { get; set; }

    public ConfigDiscoveryInputSection? DiscoveryInputSection { get; set; }

    public ConfigDiscoveryOutputSection? DiscoveryOutputSection { get; set; }

    public ConfigGlobalSection? GlobalSection { get; set; }

    public ConfigLoggingSection? LoggingSection { get; set; }

    public List<ValidationFailure> ValidationFailures { get; set; } = new();

    // Parameter descriptions

    public ConfigParameterDetailsSection? ParameterDetailsSection { get; set; }

    public ConfigDataLabParameterSection? ParameterSection { get; set; }

    public ConfigSessionDetailsSection? SessionDetailsSection { get; set; }

    public ConfigVirtualParameterSection? VirtualParameterSection { get; set; }

    /// <summary>
    /// Uses the same type as CanParametersSection but is a separate slot.
    /// </summary>
    public ConfigCanParameterSection? InputParameterSection { get; set; }
}
