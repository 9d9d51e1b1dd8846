using MessagePack;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.Base;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion
{
    /// <summary>
    /// Packet container for general bulk samples. Once the packets are converted and composed the will be transformed into a <see cref="DataBuffer"/>.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [MessagePackObject]
    public class SynchroDataPacketDto : IAppBasedPacketDto, ITrackingPacketDto
    {
        private bool disposed;

        /// <summary>
        /// Keys 0 to 10 position members on the wire. The layout differs from
        /// PeriodicDataPacketDto, so the two cannot be read as each other.
        /// </summary>
        [Key(0)]
        public readonly ulong DataFormat;

        [Key(1)]
        public readonly ulong StartTime;

        /// <summary>
        /// Intervals is a mutable List held by reference, so changes the caller makes after
        /// construction show up in this packet.
        /// </summary>
        [Key(2)]
        public readonly List<uint> Intervals;

        /// <summary>
        /// A single column, unlike the array of columns in PeriodicDataPacketDto.
        /// </summary>
        [Key(3)]
        public readonly SampleColumnDto SampleColumn;

        public SynchroDataPacketDto(ulong dataFormat, ulong startTime, List<uint> intervals, SampleColumnDto sampleColumn,
            string dataSource, string sessionKey, string appName, ulong dataBufferId, ulong messageId,
            IReadOnlyList<string> parameterIdentifiers, bool offloadData)
        {
            DataFormat = dataFormat;
            StartTime = startTime;
            Intervals = intervals;
            SampleColumn = sampleColumn;

            SessionKey = sessionKey;
            DataSource = dataSource;
            AppName = appName;
            MessageId = messageId;
            DataBufferId = dataBufferId;
            ParameterIdentifiers = parameterIdentifiers;
            OffloadData = offloadData;
        }

        /// <summary>
        /// This data source identifies a unique source of data. E.g., a unique socket.
        /// </summary>
        [Key(4)]
        public string SessionKey { get; }

        /// <summary>
        /// The data source is an identifier that identifies the product. E.g., the type of sensor used.
        /// </summary>
        [Key(5)]
        public string DataSource { get; }

        [Key(6)]
        public string AppName { get; }

        [Key(7)]
        public ulong MessageId { get; }

        [Key(8)]
        public ulong DataBufferId { get; }

        [Key(9)]
        public IReadOnlyList<string> ParameterIdentifiers { get; }

        /// <summary>
        /// Since it's allowed to pass more than one buffer in a single packet. OffloadData is used to indicate if the
        /// receiver should store the data or process it direct.
        /// </summary>
        [Key(10)]
        public bool OffloadData { get; }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the flag. SampleColumn is not disposed through this packet, so whoever holds
        /// it has to dispose it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            disposed = true;
        }
    }
}
