namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion
{
    using System.Diagnostics.CodeAnalysis;
    using Base;
    using MessagePack;

    /// <summary>
    /// Indicates the start of a new session. A packet of this type must be the first in a transmission.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [MessagePackObject]
    public class SessionStartDto : IPacketDto, ISessionLifeCycleMessage
    {
        private bool disposed;

        /// <summary>
        /// Carries identifiers only, with no samples, and the constructor stores every argument
        /// without checks.
        /// </summary>
        public SessionStartDto(string dataSource, string sessionKey, ulong messageId,
            ulong dataBufferId, bool offloadData)
        {
            DataSource = dataSource;
            SessionKey = sessionKey;
            MessageId = messageId;
            DataBufferId = dataBufferId;
            OffloadData = offloadData;
        }

        /// <summary>
        /// The data source is an identifier that identifies the product. E.g., the type of sensor used.
        /// </summary>
        [Key(0)]
        public string DataSource { get; }

        /// <summary>
        /// This data source identifies a unique source of data. E.g., a unique socket.
        /// </summary>
        [Key(1)]
        public string SessionKey { get; }

        /// <summary>
        /// Keys 0 to 4 fix the serialised positions. DataSource precedes SessionKey here, the
        /// reverse of the order used by the data packets.
        /// </summary>
        [Key(2)]
        public ulong MessageId { get; }

        [Key(3)]
        public ulong DataBufferId { get; }

        /// <summary>
        /// Since it's allowed to pass more than one buffer in a single packet. OffloadData is used to indicate if the
        /// receiver should store the data or process it direct.
        /// </summary>
        [Key(4)]
        public bool OffloadData { get; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing is owned, so this only sets the flag and any further call returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;

            disposed = true;
        }
    }
}
