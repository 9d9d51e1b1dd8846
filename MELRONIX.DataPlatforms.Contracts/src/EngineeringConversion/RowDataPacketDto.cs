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
    public class RowDataPacketDto : IAppBasedPacketDto, ITrackingPacketDto
    {
        private bool disposed;

        /// <summary>
        /// Keys 0 to 9 give the array positions on the wire, and changing them breaks compatibility
        /// with peers using this contract.
        /// </summary>
        [Key(0)]
        public readonly ulong DataFormat;

        [Key(1)]
        public readonly SampleRowDto Row;

        [Key(2)]
        public readonly ulong Timestamp;

        /// <summary>
        /// Timestamp is the second parameter but is stored under Key(2), after Row. The wire order
        /// follows the keys, not the parameter order.
        /// </summary>
        public RowDataPacketDto(ulong dataFormat, ulong timestamp, SampleRowDto sampleRow, string dataSource,
            string sessionKey, string appName, ulong dataBufferId, ulong messageId, IReadOnlyList<string> parameterIdentifiers, bool offloadData)
        {
            DataFormat = dataFormat;
            Row = sampleRow;
            Timestamp = timestamp;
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
        [Key(3)]
        public string SessionKey { get; }

        /// <summary>
        /// The data source is an identifier that identifies the product. E.g., the type of sensor used.
        /// </summary>
        [Key(4)]
        public string DataSource { get; }

        [Key(5)]
        public string AppName { get; }

        [Key(6)]
        public ulong MessageId { get; }

        /// <summary>
        /// The buffer id of this complete packet. The ID can be from a broken up buffer and is used to link the packets to a single logical buffer.
        /// </summary>
        [Key(7)]
        public ulong DataBufferId { get; }

        [Key(8)]
        public IReadOnlyList<string> ParameterIdentifiers { get; }

        /// <summary>
        /// Since it's allowed to pass more than one buffer in a single packet. OffloadData is used to indicate if the
        /// receiver should store the data or process it direct.
        /// </summary>
        [Key(9)]
        public bool OffloadData { get; }

        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization so that a derived finalizer does not repeat the cleanup.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated calls no-ops, so Row is disposed at most once through this
        /// packet.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
                Row.Dispose();
            disposed = true;
        }
    }
}
