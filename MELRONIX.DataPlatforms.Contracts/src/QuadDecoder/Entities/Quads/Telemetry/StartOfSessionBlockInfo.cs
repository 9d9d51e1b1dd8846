/*
 * A MessagePack-serializable message that marks the start of a session and implements
 * IMessageBlockInfo and ISessionLifeCycleMessage. It carries routing fields and the session's
 * offset from UTC, and its field initializer fixes PacketType to StartOfSession.
 */
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MessagePack;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry
{
    [MessagePackObject]
    [ExcludeFromCodeCoverage]
    public class StartOfSessionBlockInfo : IMessageBlockInfo, ISessionLifeCycleMessage
    {
        /// <summary>
        /// PacketType is a readonly field initialized to StartOfSession rather than a constructor
        /// parameter, so it cannot vary per instance. It is serialized at key 1.
        /// </summary>
        [Key(1)]
        public readonly PacketType PacketType = PacketType.StartOfSession;

        private bool disposed;

        public StartOfSessionBlockInfo(
            string dataSource,
            string sessionKey,
            ulong dataBufferId,
            ulong messageId,
            TimeSpan offsetFromUtc,
            bool offloadData)
        {
            // AuxDataInfo is not a parameter. It is taken from AuxDataInfo.Empty, so each
            // start-of-session block holds that value rather than caller-supplied data, and
            // Dispose later disposes it.
            AuxDataInfo = QuadDecoder.Entities.Quads.AuxDataInfo.Empty;
            DataSource = dataSource;
            SessionKey = sessionKey;
            OffloadData = offloadData;
            DataBufferId = dataBufferId;
            MessageId = messageId;
            OffsetFromUtc = offsetFromUtc;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        [Key(2)]
        public AuxDataInfo AuxDataInfo { get; }

        [Key(3)]
        public string DataSource { get; }

        [Key(4)]
        public string SessionKey { get; }

        [Key(5)]
        public bool OffloadData { get; }

        [Key(6)]
        public ulong DataBufferId { get; }

        [Key(7)]
        public ulong MessageId { get; }

        [Key(8)]
        public TimeSpan OffsetFromUtc { get; }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                AuxDataInfo.Dispose();
            }

            disposed = true;
        }
    }
}
