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
    public class PeriodicDataPacketDto : IAppBasedPacketDto, ITrackingPacketDto
    {
        private bool disposed;

        /// <summary>
        /// Key numbers fix each member's position in the serialised array, so renumbering or
        /// reusing one breaks exchange with services built against the current layout.
        /// </summary>
        [Key(0)]
        public readonly ulong DataFormat;

        [Key(1)]
        public readonly ulong StartTime;

        [Key(2)]
        public readonly ulong Interval;

        [Key(3)]
        public readonly SampleColumnDto[] Columns;

        [Key(4)]
        public readonly DateTime ValueCreationTime;

        public PeriodicDataPacketDto(ulong dataFormat, ulong startTime, ulong interval, SampleColumnDto[] columns,
            string dataSource, string sessionKey, string appName, ulong dataBufferId, ulong messageId,
            IReadOnlyList<string> parameterIdentifiers, bool offloadData)
        {
            DataFormat = dataFormat;
            StartTime = startTime;
            Interval = interval;
            Columns = columns;
            // Local wall-clock time at which this instance is built. It is separate from
            // StartTime, which comes from the caller.
            ValueCreationTime = DateTime.Now;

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
        [Key(5)]
        public string SessionKey { get; }

        /// <summary>
        /// The data source is an identifier that identifies the product. E.g., the type of sensor used.
        /// </summary>
        [Key(6)]
        public string DataSource { get; }

        [Key(7)]
        public string AppName { get; }

        [Key(8)]
        public ulong MessageId { get; }

        [Key(9)]
        public ulong DataBufferId { get; }

        [Key(10)]
        public IReadOnlyList<string> ParameterIdentifiers { get; }

        /// <summary>
        /// Since it's allowed to pass more than one buffer in a single packet. OffloadData is used to indicate if the
        /// receiver should store the data or process it direct.
        /// </summary>
        [Key(11)]
        public bool OffloadData { get; }

        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization so that a derived type with a finalizer does not clean up a
            // second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls no-ops, so the columns are disposed at most once
        /// through this packet.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                // Columns must be non-null here or the loop throws NullReferenceException; an
                // empty array disposes nothing.
                foreach (SampleColumnDto t in Columns) t.Dispose();
            }

            disposed = true;
        }
    }
}
