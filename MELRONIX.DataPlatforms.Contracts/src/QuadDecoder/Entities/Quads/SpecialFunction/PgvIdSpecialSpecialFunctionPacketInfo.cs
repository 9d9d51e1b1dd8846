/*
 * A MessagePack-serializable special-function packet that carries an application id, a PgvId value
 * and a checksum string, together with AuxDataInfo and the routing fields common to the packet
 * infos. Only the AuxDataInfo is disposable, so it is the only child released on disposal.
 */
using MessagePack;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction
{
    [MessagePackObject]
    [ExcludeFromCodeCoverage]
    public class PgvIdSpecialSpecialFunctionPacketInfo : IStandardSpecialFunctionPacketInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        public PgvIdSpecialSpecialFunctionPacketInfo(
            ushort applicationId,
            ushort pgvId,
            string checksum,
            AuxDataInfo auxDataInfo,
            string dataSource,
            string sessionKey,
            ulong dataBufferId,
            ulong messageId,
            bool offloadData)
        {
            ApplicationId = applicationId;
            PgvId = pgvId;
            Checksum = checksum;
            AuxDataInfo = auxDataInfo;
            DataSource = dataSource;
            SessionKey = sessionKey;
            DataBufferId = dataBufferId;
            MessageId = messageId;
            OffloadData = offloadData;
        }

        /// <summary>
        /// Keys 1 to 3 belong to the readonly fields declared below. OffloadData takes key 7, ahead
        /// of DataBufferId and MessageId, whereas the Event and Stats packets place it last, so the
        /// serialized layout differs by packet type.
        /// </summary>
        [Key(4)]
        public AuxDataInfo AuxDataInfo { get; }

        [Key(5)]
        public string DataSource { get; }

        [Key(6)]
        public string SessionKey { get; }
        [Key(7)]
        public bool OffloadData { get; }

        [Key(8)]
        public ulong DataBufferId { get; }

        [Key(9)]
        public ulong MessageId { get; }

        [Key(1)]
        public readonly ushort ApplicationId;

        [Key(2)]
        public readonly ushort PgvId;

        [Key(3)]
        public readonly string Checksum;

        /// <summary>
        /// The flag stops a repeated call from disposing AuxDataInfo twice.
        /// </summary>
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
