/*
 * Splits a configuration byte array into sections and builds a Config from them. Each pass reads a
 * section header and dispatches on its type, either to the matching injected section serialiser or
 * to a skip. The result is stored on the Config. The loop stops after the first section whose
 * header reports a length of zero. Some section serialisers receive results of sections read
 * earlier (the config id, the channel section, the parameter section), so their output depends on
 * section order in the file. Validation failures from several sections are gathered into the
 * Config's own list instead of being thrown.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg
{
    internal class ConfigSerialiser : IConfigSerialiser
    {
        private readonly IConfigCanParametersSectionSerialiser canParametersSectionSerialiser;
        private readonly IConfigChannelSectionSerialiser channelSectionSerialiser;
        private readonly IConfigDataLabParameterSectionSerialiser dataLabParameterSectionSerialiser;
        private readonly IConfigDiscoveryInputSectionSerialiser discoveryInputSectionSerialiser;
        private readonly IConfigDiscoveryOutputSectionSerialiser discoveryOutputSectionSerialiser;
        private readonly IConfigGlobalSectionSerialiser globalSectionSerialiser;
        private readonly IConfigLoggingSectionSerialiser loggingSectionSerialiser;
        private readonly IConfigParameterDetailsSectionSerialiser parameterDetailsSectionSerialiser;
        private readonly ILogger logger;
        private readonly IConfigSectionHeaderSerialiser sectionHeaderSerialiser;
        private readonly IConfigSessionDetailsSectionSerialiser sessionDetailsSectionSerialiser;
        private readonly IConfigVirtualParameterSectionSerialiser virtualParameterSectionSerialiser;

        public ConfigSerialiser(ILogger logger,
            IConfigSectionHeaderSerialiser sectionHeaderSerialiser,
            IConfigGlobalSectionSerialiser globalSectionSerialiser,
            IConfigLoggingSectionSerialiser loggingSectionSerialiser,
            IConfigChannelSectionSerialiser channelSectionSerialiser,
            IConfigDataLabParameterSectionSerialiser dataLabParameterSectionSerialiser,
            IConfigSessionDetailsSectionSerialiser sessionDetailsSectionSerialiser,
            IConfigParameterDetailsSectionSerialiser parameterDetailsSectionSerialiser,
            IConfigCanParametersSectionSerialiser canParametersSectionSerialiser,
            IConfigVirtualParameterSectionSerialiser virtualParameterSectionSerialiser,
            IConfigDiscoveryInputSectionSerialiser discoveryInputSectionSerialiser,
            IConfigDiscoveryOutputSectionSerialiser discoveryOutputSectionSerialiser)
        {
            this.logger = logger;
            this.sectionHeaderSerialiser = sectionHeaderSerialiser;
            this.globalSectionSerialiser = globalSectionSerialiser;
            this.loggingSectionSerialiser = loggingSectionSerialiser;
            this.channelSectionSerialiser = channelSectionSerialiser;
            this.dataLabParameterSectionSerialiser = dataLabParameterSectionSerialiser;
            this.sessionDetailsSectionSerialiser = sessionDetailsSectionSerialiser;
            this.parameterDetailsSectionSerialiser = parameterDetailsSectionSerialiser;
            this.canParametersSectionSerialiser = canParametersSectionSerialiser;
            this.virtualParameterSectionSerialiser = virtualParameterSectionSerialiser;
            this.discoveryInputSectionSerialiser = discoveryInputSectionSerialiser;
            this.discoveryOutputSectionSerialiser = discoveryOutputSectionSerialiser;
        }

        public Config Deserialise(byte[] configBytes, string configName)
        {
            // The Config is created before any section is read so its ConfigId can be passed to
            // the global section serialiser below.
            var config = new Config(configName);

            using MemoryStream configStream = new MemoryStream(configBytes);
            using StarBinaryReader reader = new StarBinaryReader(configStream);
            // Both variables are declared outside the loop because the loop condition tests the
            // last header read.
            long sectionStart;
            ConfigSectionHeader sectionHeader;
            // Read the sections
            do
            {
                // Remember where the section starts
                sectionStart = reader.Position;
                // After this call the reader sits at the section body, and each case below reads
                // or skips from there.
                sectionHeader = this.sectionHeaderSerialiser.Deserialise(reader);
                switch (sectionHeader.Type)
                {
                    case ElcbSectionIdentiferType.GlobalSection:
                        // If a file holds the same section type twice, the later result replaces
                        // the earlier property. The validation failures of both stay in the
                        // Config's list.
                        config.GlobalSection = this.globalSectionSerialiser.Deserialise(reader, sectionHeader, config.ConfigId);
                        if (config.GlobalSection?.ValidationFailures != null)
                        {
                            config.ValidationFailures.AddRange(config.GlobalSection.ValidationFailures);
                        }
                        break;

                    case ElcbSectionIdentiferType.LoggingSection:
                        config.LoggingSection = this.loggingSectionSerialiser.Deserialise(reader, sectionHeader.Header);
                        break;

                    case ElcbSectionIdentiferType.ChannelSection:
                        config.ChannelSection = channelSectionSerialiser.Deserialise(reader, sectionHeader.Header);
                        break;

                    case ElcbSectionIdentiferType.DataLabParameterSection:
                        // This passes whatever ChannelSection holds at this point, which is its
                        // initial value if no channel section came earlier in the file.
                        config.ParameterSection = dataLabParameterSectionSerialiser.Deserialise(reader, sectionHeader, config.ChannelSection);
                        if (config.ParameterSection?.ValidationFailures != null)
                        {
                            config.ValidationFailures.AddRange(config.ParameterSection.ValidationFailures);
                        }
                        break;

                    case ElcbSectionIdentiferType.SessionDetailsSection:
                        config.SessionDetailsSection = sessionDetailsSectionSerialiser.Deserialise(reader, sectionHeader);
                        break;

                    case ElcbSectionIdentiferType.ParameterDetailsSection:
                        // This passes whatever ParameterSection holds at this point, so a
                        // parameter details section placed before the data lab parameter section
                        // sees its initial value.
                        config.ParameterDetailsSection = parameterDetailsSectionSerialiser.Deserialise(reader, sectionHeader, config.ParameterSection);
                        if (config.ParameterDetailsSection?.ValidationFailures != null)
                        {
                            config.ValidationFailures.AddRange(config.ParameterDetailsSection.ValidationFailures);
                        }
                        break;

                    case ElcbSectionIdentiferType.CanConfigurationSection:
                        // The section is not parsed; the reader jumps to the header's start offset
                        // plus its length.
                        SkipSection(reader, sectionHeader);
                        break;

                    case ElcbSectionIdentiferType.CanParametersSection:
                        config.CanParametersSection = canParametersSectionSerialiser.Deserialise(reader, sectionHeader);
                        if (config.CanParametersSection?.ValidationFailures != null)
                        {
                            config.ValidationFailures.AddRange(config.CanParametersSection.ValidationFailures);
                        }
                        break;

                    case ElcbSectionIdentiferType.VirtualParametersSection:
                        config.VirtualParameterSection = virtualParameterSectionSerialiser.Deserialise(reader, sectionHeader);
                        if (config.VirtualParameterSection?.ValidationFailures != null)
                        {
                            config.ValidationFailures.AddRange(config.VirtualParameterSection.ValidationFailures);
                        }
                        break;

                    case ElcbSectionIdentiferType.InputSignalsSection:
                        // Input signals are read with the same serialiser as CAN parameters but
                        // stored in their own property, and their failures are gathered the same
                        // way.
                        config.InputParameterSection = canParametersSectionSerialiser.Deserialise(reader, sectionHeader);
                        if (config.InputParameterSection?.ValidationFailures != null)
                        {
                            config.ValidationFailures.AddRange(config.InputParameterSection.ValidationFailures);
                        }
                        break;

                    case ElcbSectionIdentiferType.LockedCanConfigurationSection:
                        SkipSection(reader, sectionHeader);
                        break;

                    case ElcbSectionIdentiferType.ParameterDiscoveryInputSection:
                        config.DiscoveryInputSection = discoveryInputSectionSerialiser.Deserialise(reader, sectionHeader.Header);
                        break;

                    case ElcbSectionIdentiferType.ParameterDiscoveryOutputSection:
                        config.DiscoveryOutputSection = discoveryOutputSectionSerialiser.Deserialise(reader, sectionHeader.Header);
                        break;

                    default:
                        // An unknown section type is logged at debug level and skipped, so it does
                        // not stop the parse as long as its header length is non-zero.
                        logger.Debug($"Section not implemented: {sectionHeader.Type}");
                        SkipSection(reader, sectionHeader);
                        break;
                }

                // Report a section that did not end where its header said it would
                if (sectionHeader.Length != 0 && reader.Position != (sectionStart + sectionHeader.Length))
                {
                    // A mismatch is only logged and the reader is not moved back into line. For
                    // example, a section starting at 100 with Length 40 should end at 140; if
                    // parsing stops at 136, this message is written and the next header is read
                    // from 136.
                    logger.Debug($"Section {sectionHeader.Type} had different length than header reported");
                }
            }
            while (sectionHeader.Length != 0);

            // Reached after the section whose header Length is zero. That section was still
            // dispatched by the switch before the loop ended.
            return config;
        }
        private static void SkipSection(StarBinaryReader reader, ConfigSectionHeader header)
        {
            // A zero length marks the terminating header, so no seek is made and the loop in
            // Deserialise ends after this section.
            if (header.Length == 0)
            {
                return;
            }

            // The target is absolute, taken from the header's own start offset rather than the
            // current position, so bytes consumed by the header reader do not shift it.
            reader.BaseStream.Position = header.StartOffset + header.Length;
        }
    }
}
