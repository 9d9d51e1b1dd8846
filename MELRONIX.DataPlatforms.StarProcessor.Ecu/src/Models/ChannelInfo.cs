using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    /// <inheritdoc />
    public class ChannelInfo : Channel
    {
        /// <summary>Initializes a new instance of the <see cref="ChannelInfo" /> class.</summary>
        /// <param name="id">The identifier.</param>
        /// <param name="name">The name.</param>
        /// <param name="channelAddress">The channel address.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="byteOrder">The byte order.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="interval">The interval in microseconds.</param>
        /// <param name="highByte">The high byte.</param>
        /// <param name="tableId">The table id.</param>
        /// <param name="inMemory">if set to <c>true</c> [in memory].</param>
        public ChannelInfo(uint id,
                           string name,
                           ChannelAddress channelAddress,
                           DataType dataType,
                           ByteOrder byteOrder,
                           ChannelDataSourceType dataSource,
                           ulong interval,
                           byte highByte,
                           int tableId,
                           bool inMemory = false)
            : base(id, name, interval, dataType, byteOrder, dataSource, channelAddress.ParameterChannelKey, inMemory)
        {
            ChannelAddress = channelAddress;
            // The size is derived from the data type, so it cannot disagree with DataType.
            ValueSize = dataType.GetDataSize();
            this.HighByte = highByte;
            TableId = tableId;
        }

        /// <summary>
        /// The private setter lets WrapInMemory carry the identity over to the copy.
        /// </summary>
        public Guid Guid { get; private set; } = Guid.NewGuid();

        public ChannelAddress ChannelAddress { get; }

        public byte HighByte { get; }

        public int TableId { get; }

        public ushort ValueSize { get; }

        /// <summary>
        /// Returns an in-memory copy with a new runtime id that keeps the same Guid, so both refer
        /// to the same logical channel.
        /// </summary>
        public ChannelInfo WrapInMemory(uint newId)
        {
            return new ChannelInfo(newId, Name, ChannelAddress, DataType, ByteOrder, DataSource, Interval, this.HighByte, TableId, true)
            {
                Guid = Guid
            };
        }
    }
}
