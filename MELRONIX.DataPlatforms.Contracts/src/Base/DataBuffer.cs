using System;
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.Base
{
    /// <summary>
    /// A data buffer represents a sequential hunk of bytes with the same data type.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [MessagePackObject]
    public class DataBuffer : ISessionBoundData, IDisposable
    {
        private bool disposed;
        /// <summary>
        /// Every property has a public setter, so the buffer and its counters can still change
        /// after the object is handed on.
        /// </summary>
        [Key(0)] public byte[] Buffer { get; set; }

        /// <summary>
        /// Number of package structures in the DataBuffer
        /// </summary>
        [Key(1)] public int NumPackageStructs { get; set; }

        [Key(2)] public int PackageDataLength { get; set; }

        /// <summary>
        /// The PackageID value is a value that may be set by the user application.
        /// When the source of telemetry data creates a packet, it sets the PackageID value
        /// to the number of the previously created packet plus 1.
        /// </summary>
        [Key(3)] public ulong PackageId { get; set; }

        [Key(4)] public int PackageLeaderLength { get; set; }

        [Key(5)] public int PackageTrailerLength { get; set; }


        /// <summary>
        /// The enum travels as its underlying number, so renumbering its members changes how stored
        /// buffers are read.
        /// </summary>
        [Key(6)] public RecordDataType RecordDataType { get; set; }

        [Key(7)] public bool TelemSyncHeader { get; set; }

        [Key(8)] public int TotalDataLength { get; set; }

        [Key(9)] public long TimeSinceStart { get; set; }

        /// <summary>
        /// This data source identifies a unique source of data. E.g., a unique socket.
        /// </summary>
        [Key(12)]
        public string SessionKey { get; set; } = "";

        /// <summary>
        /// The data source is an identifier that identifies the product. E.g., the type of sensor used.
        /// </summary>
        [Key(13)]
        public string DataSource { get; set; } = "";

        /// <summary>
        /// Keys 10 and 11 are declared after 12 and 13. The serialised array is ordered by key
        /// number, so source order is irrelevant but the numbers must stay fixed.
        /// </summary>
        [Key(10)] public DateTime StreamingTime { get; set; }

        /// <summary>
        /// These DateTime values carry only a Kind and no offset, while TimestampEpoch keeps its
        /// offset.
        /// </summary>
        [Key(11)] public DateTime ReceiveAtDecodingEndpointTime { get; set; }

        /// <summary>
        /// Reference time associated with .NET <seealso cref="System.DateTime"/>. The reference time is aimed to
        /// be the PXI hub transmission time. However, if PXI hub transmit time references are not set, the
        /// JSONConverter will current time and use that.
        /// </summary>
        [Key(14)]
        public DateTimeOffset TimestampEpoch { get; set; }

        /// <summary>
        /// Since it's allowed to pass more than one buffer in a single packet. OffloadData is used to indicate if the
        /// receiver should store the data or process it direct.
        /// </summary>
        [Key(15)]
        public bool OffloadData { get; set; }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <param name="disposing">
        /// <see langword="true" /> to release both managed and unmanaged resources;
        /// <see langword="false" /> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Nothing is released here, and the flag only makes repeated calls no-ops.
            if (disposed)
                return;

            disposed = true;
        }
    }
}
