/*
 * Converts a sixteen-entry channel rate array into XML, with one ChannelNN element per index. Each
 * ChannelRateXml holds the raw rate as hex text, an optional frequency text and a segment flag,
 * the last two chosen from the frequency type. The DefaultValue attributes let XmlSerializer drop
 * attributes that still hold their default, so most channels carry only what differs.
 */
using System;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg
{
    [Serializable]
    public class ChannelRatesXml
    {
        /// <summary>
        /// Convert overwrites these initial instances. They matter only for objects created
        /// directly or by deserialization.
        /// </summary>
        public ChannelRateXml Channel00 = new ChannelRateXml();
        public ChannelRateXml Channel01 = new ChannelRateXml();
        public ChannelRateXml Channel02 = new ChannelRateXml();
        public ChannelRateXml Channel03 = new ChannelRateXml();
        public ChannelRateXml Channel04 = new ChannelRateXml();
        public ChannelRateXml Channel05 = new ChannelRateXml();
        public ChannelRateXml Channel06 = new ChannelRateXml();
        public ChannelRateXml Channel07 = new ChannelRateXml();
        public ChannelRateXml Channel08 = new ChannelRateXml();
        public ChannelRateXml Channel09 = new ChannelRateXml();
        public ChannelRateXml Channel10 = new ChannelRateXml();
        public ChannelRateXml Channel11 = new ChannelRateXml();
        public ChannelRateXml Channel12 = new ChannelRateXml();
        public ChannelRateXml Channel13 = new ChannelRateXml();
        public ChannelRateXml Channel14 = new ChannelRateXml();
        public ChannelRateXml Channel15 = new ChannelRateXml();

        /// <summary>
        /// Indices 0 to 15 are read, so a shorter array throws IndexOutOfRangeException. A null
        /// entry makes ChannelRateXml.Convert return null, and that element is then omitted.
        /// </summary>
        public static ChannelRatesXml Convert(ChannelRate[] channelRates)
        {
            return new ChannelRatesXml
            {
                Channel00 = ChannelRateXml.Convert(channelRates[0]),
                Channel01 = ChannelRateXml.Convert(channelRates[1]),
                Channel02 = ChannelRateXml.Convert(channelRates[2]),
                Channel03 = ChannelRateXml.Convert(channelRates[3]),
                Channel04 = ChannelRateXml.Convert(channelRates[4]),
                Channel05 = ChannelRateXml.Convert(channelRates[5]),
                Channel06 = ChannelRateXml.Convert(channelRates[6]),
                Channel07 = ChannelRateXml.Convert(channelRates[7]),
                Channel08 = ChannelRateXml.Convert(channelRates[8]),
                Channel09 = ChannelRateXml.Convert(channelRates[9]),
                Channel10 = ChannelRateXml.Convert(channelRates[10]),
                Channel11 = ChannelRateXml.Convert(channelRates[11]),
                Channel12 = ChannelRateXml.Convert(channelRates[12]),
                Channel13 = ChannelRateXml.Convert(channelRates[13]),
                Channel14 = ChannelRateXml.Convert(channelRates[14]),
                Channel15 = ChannelRateXml.Convert(channelRates[15])
            };
        }
    }

    [Serializable]
    public class ChannelRateXml
    {
        /// <summary>
        /// Written as "0x" plus four lowercase hex digits, for example rate 255 becomes "0x00ff".
        /// </summary>
        [XmlAttribute] public string Value;

        /// <summary>
        /// With a null default, the Frequency attribute is omitted whenever the frequency type is
        /// neither Frequency nor UnknownLogType, because the field is then never set.
        /// </summary>
        [XmlAttribute]
        [System.ComponentModel.DefaultValue((string)null)]
        public string Frequency;

        /// <summary>
        /// Because the default is "No", XmlSerializer writes the Seg attribute only when it is
        /// "Yes".
        /// </summary>
        [XmlAttribute("Seg")]
        [System.ComponentModel.DefaultValue("No")]
        public string IsSegment;

        public static ChannelRateXml Convert(ChannelRate channelRate)
        {
            if (channelRate == null)
                return null;

            var retVal = new ChannelRateXml();

            retVal.Value = $"0x{channelRate.Rate:x4}";

            if (channelRate.FrequencyType == FrequencyType.Frequency || channelRate.FrequencyType == FrequencyType.UnknownLogType)
            {
                // A zero frequency is shown as "-", and otherwise the number gets a unit suffix,
                // for example 50 becomes "50 Hz".
                retVal.Frequency = channelRate.Frequency == 0 ? "-" : $"{channelRate.Frequency} Hz";
            }

            // Only the Cylinder frequency type marks the channel as a segment. Every other type,
            // including the two handled above, gives "No".
            retVal.IsSegment = channelRate.FrequencyType == FrequencyType.Cylinder ? "Yes" : "No";

            return retVal;
        }
    }
}
