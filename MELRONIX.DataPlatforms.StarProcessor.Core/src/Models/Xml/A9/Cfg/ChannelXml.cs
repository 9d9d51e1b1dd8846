/*
 * Flattens one logging channel definition into XML elements: flags, name, start and stop delay
 * halves, and per-event arrays of constants, counts, masks, triggers and operators. Convert copies
 * every field straight across from the Channel model without checking or reshaping it. The Order
 * values interleave start and stop members, so the written sequence pairs each start item with its
 * stop counterpart rather than following declaration order.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg
{
    [Serializable]
    public class ChannelXml
    {
        /// <summary>
        /// Serialized under the element name "Flags" at position 9, after the two mask arrays and
        /// before the count arrays, as a plain decimal number.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Flags", Order = 9)]
        public ushort ChannelFlags;
        
        /// <summary>
        /// Order 16 places Name last, even though it is declared second.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Name", Order = 16)]
        public string Name;
        
        /// <summary>
        /// Each delay is kept as separate High and Low 16-bit words. The start pair is written
        /// first (Order 1 and 2), then the stop pair (3 and 4), and nothing here combines them.
        /// </summary>
        [System.Xml.Serialization.XmlElement("StartDelayHigh", Order = 1)]
        public ushort StartDelayHigh;
        
        [System.Xml.Serialization.XmlElement("StartDelayLow", Order = 2)]
        public ushort StartDelayLow;
        
        /// <summary>
        /// Each array becomes a wrapper element with one Value child per entry. A null array is
        /// omitted, while an empty array gives an empty wrapper element.
        /// </summary>
        [System.Xml.Serialization.XmlArray("StartEventConst", Order = 5)]
        [System.Xml.Serialization.XmlArrayItem("Value")]
        public int[] StartEventConst;
        
        /// <summary>
        /// Counts, triggers and operators follow the same start-then-stop pairing: counts at 10 and
        /// 11, triggers at 12 and 13, operators at 14 and 15.
        /// </summary>
        [System.Xml.Serialization.XmlArray("StartEventCount", Order = 10)]
        [System.Xml.Serialization.XmlArrayItem("Value")]
        public int[] StartEventCount;
        
        [System.Xml.Serialization.XmlArray("StartEventMask", Order = 7)]
        [System.Xml.Serialization.XmlArrayItem("Value")]
        public int[] StartEventMask;
        
        [System.Xml.Serialization.XmlArray("StartEventOp", Order = 14)]
        [System.Xml.Serialization.XmlArrayItem("Value")]
        public int[] StartEventOp;
        
        [System.Xml.Serialization.XmlArray("StartEventTrig", Order = 12)]
        [System.Xml.Serialization.XmlArrayItem("Value")]
        public int[] StartEventTrig;
        
        [System.Xml.Serialization.XmlElement("StopDelayHigh", Order = 3)]
        public ushort StopDelayHigh;
        
        [System.Xml.Serialization.XmlElement("StopDelayLow", Order = 4)]
        public ushort StopDelayLow;
        
        [System.Xml.Serialization.XmlArray("StopEventConst", Order = 6)]
        [System.Xml.Serialization.XmlArrayItem("Value")]
        public int[] StopEventConst;
        
        [System.Xml.Serialization.XmlArray("StopEventCount", Order = 11)]
        [System.Xml.Serialization.XmlArrayItem("Value")]
        public int[] StopEventCount;
        
        [System.Xml.Serialization.XmlArray("StopEventMask", Order = 8)]
        [System.Xml.Serialization.XmlArrayItem("Value")]
        public int[] StopEventMask;
        
        [System.Xml.Serialization.XmlArray("StopEventOp", Order = 15)]
        [System.Xml.Serialization.XmlArrayItem("Value")]
        public int[] StopEventOp;
        
        [System.Xml.Serialization.XmlArray("StopEventTrig", Order = 13)]
        [System.Xml.Serialization.XmlArrayItem("Value")]
        public int[] StopEventTrig;

        public static ChannelXml Convert(Channel channel)
        {
            // The arrays are assigned by reference, so this object shares them with the Channel it
            // came from. Changing an array in either object before serialization changes both, and
            // a null channel throws a NullReferenceException.
            return new ChannelXml
            {
                ChannelFlags = channel.ChannelFlags,
                Name = channel.Name,
                StartDelayHigh = channel.StartDelayHigh,
                StartDelayLow = channel.StartDelayLow,
                StartEventConst = channel.StartEventConst,
                StartEventCount = channel.StartEventCount,
                StartEventMask = channel.StartEventMask,
                StartEventOp = channel.StartEventOp,
                StartEventTrig = channel.StartEventTrig,
                StopDelayHigh = channel.StopDelayHigh,
                StopDelayLow = channel.StopDelayLow,
                StopEventConst = channel.StopEventConst,
                StopEventCount = channel.StopEventCount,
                StopEventMask = channel.StopEventMask,
                StopEventOp = channel.StopEventOp,
                StopEventTrig = channel.StopEventTrig
            };
        }
    }
}
