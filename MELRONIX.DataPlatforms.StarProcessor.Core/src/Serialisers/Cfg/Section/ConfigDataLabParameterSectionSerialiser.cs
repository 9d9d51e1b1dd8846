/*
 * Reads the data-lab parameter section for header versions 0x10 and 0x11, whose leading words
 * differ. Any other version returns a section holding only a version validation failure, without
 * reading further. For supported versions, the scaling word sets the frequency base, then one
 * record per parameter is read, with a rate word and a block-type word for every channel of the
 * channel section passed in. Each rate word is split into a scaling unit and a mantissa and
 * converted to a frequency, and a non-zero rate that converts to zero stops the read with an
 * exception.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MELRONIX.DataPlatforms.StarProcessor.Core.Constants;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils;
using ChannelConstants = MELRONIX.DataPlatforms.StarProcessor.Core.Constants.ChannelConstants;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigDataLabParameterSectionSerialiser : IConfigDataLabParameterSectionSerialiser
{
    /// <summary>
    /// This is the Offset assumed for version 0x10 sections, which store a CRC word where version
    /// 0x11 stores the offset.
    /// </summary>
    private const ushort WidebandPacket60DefaultFlag = 0x8000;

    public ConfigDataLabParameterSection Deserialise(StarBinaryReader reader, ConfigSectionHeader header, ElcbChannelSection channelSection)
    {
        if (channelSection == null)
        {
            throw new ArgumentNullException(nameof(channelSection));
        }

        Stopwatch stopWatch = Stopwatch.StartNew();

        ConfigDataLabParameterSection retVal;
        switch (header.Header.Version)
        {
            // The version 0x10 layout is the parameter count, the scaling word, then a section CRC
            // word.
            case 0x10:
                retVal = new ConfigDataLabParameterSection
                {
                    Header = header.Header,
                    MaxParameters = reader.ReadUInt16(),
                    Scaling = reader.ReadUInt16(),
                    SectionCRC = reader.ReadUInt16(),
                    Offset = WidebandPacket60DefaultFlag
                };
                break;
            // Version 0x11 holds the offset word in the third position, in place of the CRC.
            case 0x11:
                retVal = new ConfigDataLabParameterSection
                {
                    Header = header.Header,
                    MaxParameters = reader.ReadUInt16(),
                    Scaling = reader.ReadUInt16(),
                    Offset = reader.ReadUInt16()
                };
                break;
            // Returning early here leaves Header, the counts and the timing unset, and the reader
            // stays where it was on entry.
            default:
                return new ConfigDataLabParameterSection()
                {
                    ValidationFailures = new List<ValidationFailure>()
                    {
                        new ValidationFailure(ElcbSectionIdentiferType.DataLabParameterSection,
                            ValidationFailureType.Version, $"Version {header.Header.Version} is not supported")
                    }
                };
        }

        // A scaling of 0 falls back to exponent 6, so FreqBaseUnits becomes 10^6 = 1,000,000; a
        // scaling of 3 gives 1000.
        retVal.BaseExponent = retVal.Scaling;
        if (retVal.BaseExponent == 0)
        {
            retVal.BaseExponent = 6;
        }

        retVal.FreqBaseUnits = (uint)Math.Pow(10, retVal.BaseExponent);

        retVal.Parameters = ReadParameters(reader, retVal.MaxParameters, retVal.FreqBaseUnits, channelSection);

        // ChannelOffset keeps only the bits of Offset selected by ChannelOffsetMask, and this
        // applies to the version 0x10 default as well.
        retVal.ChannelOffset = (ushort)(retVal.Offset & ChannelConstants.ChannelOffsetMask);
        retVal.TimeToProcessInTicks = stopWatch.ElapsedTicks;

        return retVal;
    }

    /// <summary>
    /// Splits the rate word into a scaling unit and a mantissa using the ChannelConstants masks and
    /// shift. A zero mantissa yields 0 with UnknownLogType unless the unit is TSU_ON_NEW, so the
    /// time-unit division in ConvertAsapScaleToFrequency never runs with a zero mantissa.
    /// </summary>
    private static ushort CalcAtlasFrequency(ushort wRate, uint dwFreqBaseUnits, out FrequencyType frequencyType)
    {
        frequencyType = FrequencyType.UnknownLogType;

        ScalingUnit tScale = (ScalingUnit)((wRate & ChannelConstants.ScalingUnitMask) >> ChannelConstants.ScalingUnitShift);
        ushort wMant = (ushort)(wRate & ChannelConstants.MantisaMask);

        if (wMant != 0 || tScale == ScalingUnit.TSU_ON_NEW)
        {
            return ConvertAsapScaleToFrequency(tScale, wMant, dwFreqBaseUnits, out frequencyType);
        }
        return 0x0000;
    }

    /// <summary>
    /// Time units divide the base by the mantissa times that unit's FreqMicroSecs entry, truncating
    /// and casting to ushort; for example, a base of 1,000,000, a mantissa of 5 and an entry of 100
    /// give 2000. Cycle and segment units return the mantissa as it is, TSU_ON_NEW returns 1, and
    /// the remaining units return 0.
    /// </summary>
    private static ushort ConvertAsapScaleToFrequency(ScalingUnit scalingUnit, ushort mantissa,
        uint frequencyBaseUnits, out FrequencyType frequencyType)
    {
        switch (scalingUnit)
        {
            case ScalingUnit.TSU_1_MCSEC:
            case ScalingUnit.TSU_10_MCSEC:
            case ScalingUnit.TSU_100_MCSEC:
            case ScalingUnit.TSU_1_MSEC:
            case ScalingUnit.TSU_10_MSEC:
            case ScalingUnit.TSU_100_MSEC:
            case ScalingUnit.TSU_1_SEC:
            case ScalingUnit.TSU_10_SEC:
            case ScalingUnit.TSU_1_MIN:
            case ScalingUnit.TSU_1_HOUR:
            {
                frequencyType = FrequencyType.Frequency;
                return (ushort)((long)frequencyBaseUnits /
                                ((long)mantissa * ChannelConstants.FreqMicroSecs[(ushort)scalingUnit]));
            }
            case ScalingUnit.TSU_1_CYC:
                frequencyType = FrequencyType.Cycle;
                return mantissa;
            case ScalingUnit.TSU_1_SEG:
                frequencyType = FrequencyType.Cylinder;
                return mantissa;
            case ScalingUnit.TSU_ON_NEW:
            {
                frequencyType = FrequencyType.Edge;
                return 1;
            }
            case ScalingUnit.TSU_NON_DET:
            case ScalingUnit.TSU_UNDEFINED:
            default:
                // its all zeros using Log-type as default
                frequencyType = FrequencyType.UnknownLogType;
                return 0;
        }
    }

    /// <summary>
    /// Each record is four words (type location, location, ParamIdHigh, AppId), then one rate word
    /// per channel, then one block-type word per channel. The channel count comes from the channel
    /// section, not from this section.
    /// </summary>
    private static ParameterInfo[] ReadParameters(StarBinaryReader reader, int maxParameters, uint dwFreqBaseUnits, ElcbChannelSection channelSection)
    {
        var maxChannels = channelSection.MaxChannels;
        var parameters = new ParameterInfo[maxParameters];
        for (var paramIndex = 0; paramIndex < maxParameters; paramIndex++)
        {
            ParameterInfo parameter = new ParameterInfo
            {
                TypeLocation = reader.ReadUInt16(),
                Location = reader.ReadUInt16(),
                ParamIdHigh = reader.ReadUInt16(),
                AppId = reader.ReadUInt16(),
            };

            parameter.Address = MinWinDefH.MakeLong(parameter.AppId, parameter.ParamIdHigh);

            for (ushort chIndex = 0; chIndex < maxChannels; chIndex++)
            {
                var wRate = reader.ReadUInt16();

                var frequency = CalcAtlasFrequency(wRate, dwFreqBaseUnits, out FrequencyType frequencyType);
                // A non-zero rate that converts to 0 is rejected. This happens, for instance, with
                // mantissa bits of zero on a unit other than TSU_ON_NEW, or with a time unit whose
                // mantissa times its table entry exceeds the base, so that the integer division
                // truncates to 0.
                if (wRate > 0 && frequency <= 0)
                {
                    throw new Exception("ChannelSection Frequency Invalid");
                }

                parameter.ChannelRates[chIndex] = new ChannelRate()
                {
                    FrequencyType = frequencyType,
                    Rate = wRate,
                    Frequency = frequency,
                };
            }

            for (var chIndex = 0; chIndex < maxChannels; chIndex++)
            {
                var mBlockType = reader.ReadUInt16();
                var blockInfo = new BlockTypeInfo() {Value = mBlockType};
                parameter.BlockTypes[chIndex] = blockInfo;
            }

            parameters[paramIndex] = parameter;
        }

        return parameters;
    }
}
