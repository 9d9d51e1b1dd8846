/*
 * Section identifiers; the using is needed for the Obsolete attributes, and the Obsolete members
 * keep slots 5 and 8 to 16, so removing them would renumber every implicit value after them.
 */
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum ElcbSectionIdentiferType
    {
        UndefinedSection,
        GlobalSection,
        LoggingSection,
        ChannelSection,
        DataLabParameterSection,
        [Obsolete] SensorNode6Section,
        SessionDetailsSection,
        ParameterDetailsSection,
        [Obsolete] BurstLoggingBlockSection,
        [Obsolete] TelemetrySection,
        [Obsolete] BurstLoggingSection,
        [Obsolete] SensorNode32Section,
        [Obsolete] TelemetryCoverageSection,
        [Obsolete] CanMonitorSection,
        [Obsolete] EcuSensorSelection,
        [Obsolete] SensorNode32NodeSection,
        [Obsolete] DataServerFilterSection,
        /// <summary>
        /// Explicit numbering resumes at 19, so 17 and 18 have no member, and later members
        /// continue up to 25.
        /// </summary>
        CanConfigurationSection = 19,
        CanParametersSection = 20,
        VirtualParametersSection = 21,
        InputSignalsSection = 22,
        LockedCanConfigurationSection = 23,
        ParameterDiscoveryInputSection = 24,
        ParameterDiscoveryOutputSection = 25,
        /// <summary>
        /// FFC is 0x1a, which is 26, the value just after ParameterDiscoveryOutputSection;
        /// FFC_NOTINUSE is 0x1a00, which is 6656.
        /// </summary>
        FFC = 0x1a,
        FFC_NOTINUSE=0x1a00
    }
}
