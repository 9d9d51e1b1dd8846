namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion
{
    using System;
    using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
    using MessagePack;
    using global::MELRONIX.DataPlatforms.Contracts.Specification.Entities;

    /// <summary>
    /// Defines the <see cref="ChannelInfo" />
    /// </summary>
    [MessagePackObject]
#pragma warning disable SA1600 // Elements should be documented

    public class ChannelInfo
#pragma warning restore SA1600 // Elements should be documented

    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelInfo"/> class.
        /// </summary>
        /// <param name="channelGuid">The channelGuid<see cref="Guid"/></param>
        /// <param name="parameterChannelKey">The parameterChannelKey<see cref="string"/></param>
        /// <param name="channelDataSourceType">The channelDataSourceType<see cref="ChannelDataSourceType"/></param>
        /// <param name="byteOrder">The byteOrder<see cref="ByteOrder"/></param>
        /// <param name="dataType">The dataType<see cref="DataType"/></param>
        /// <param name="interval">The interval<see cref="ulong"/></param>
        public ChannelInfo(Guid channelGuid, string parameterChannelKey, ChannelDataSourceType channelDataSourceType, ByteOrder byteOrder, DataType dataType, ulong interval)
        {
            // With getter-only properties, MessagePack has to rebuild the object through this
            // constructor, matching its parameters to the keyed properties, so its parameter list
            // has to stay in step with them.
            this.ChannelGuid = channelGuid;
            this.ParameterChannelKey = parameterChannelKey;
            this.ChannelDataSourceType = channelDataSourceType;
            this.ByteOrder = byteOrder;
            this.DataType = dataType;
            this.Interval = interval;
        }

#pragma warning disable SA1600 // Elements should be documented

        /// <summary>
        /// The MessagePack keys fix each property's position in the serialized array. Renumbering
        /// or reusing a key breaks reading of data written earlier, so new properties should take
        /// the next unused key.
        /// </summary>
        [Key(0)]
        public Guid ChannelGuid { get; }

        [Key(1)]
        public string ParameterChannelKey { get; }

        [Key(2)]
        public ChannelDataSourceType ChannelDataSourceType { get; }

        [Key(3)]
        public ByteOrder ByteOrder { get; }

        [Key(4)]
        public DataType DataType { get; }

        [Key(5)]
        public ulong Interval { get; }
#pragma warning restore SA1600 // Elements should be documented
    }
}
