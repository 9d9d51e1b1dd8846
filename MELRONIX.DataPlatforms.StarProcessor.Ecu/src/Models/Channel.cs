/*
 * Immutable description of one data channel: its runtime id, its name, its update interval in
 * microseconds, how values are typed and ordered, where they come from and the parameter key that
 * addresses them.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    [ExcludeFromCodeCoverage]
    public class Channel
    {
        public Channel(uint id,
                       string name,
                       ulong interval,
                       DataType dataType,
                       ByteOrder byteOrder,
                       ChannelDataSourceType dataSource,
                       string parameterChannelKey,
                       bool inMemory = false)
        {
            Id = id;
            Name = name;
            Interval = interval;
            DataType = dataType;
            ByteOrder = byteOrder;
            DataSource = dataSource;
            ParameterChannelKey = parameterChannelKey;
            InMemory = inMemory;
        }

        public ByteOrder ByteOrder { get; }

        public ChannelDataSourceType DataSource { get; }

        public DataType DataType { get; }

        /// <summary>
        ///     Runtime channel ID, not a part of the definition, use for performance reasons
        /// </summary>
        public uint Id { get; }

        /// <summary>
        /// Defaults to false; ChannelInfo.WrapInMemory builds a copy with this set to true and a
        /// new id.
        /// </summary>
        public bool InMemory { get; }

        /// <summary>Frequency of update in microseconds</summary>
        public ulong Interval { get; }

        public string Name { get; }

        /// <summary>
        /// Stored exactly as passed; ChannelInfo supplies its ChannelAddress key, which is two hex
        /// digits for the controller followed by eight for the address.
        /// </summary>
        public string ParameterChannelKey { get; }
    }
}
