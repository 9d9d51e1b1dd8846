/*
 * A MessagePack-serializable telemetry packet in synchro format, holding a SynchroPacketHeaderInfo
 * plus the base sequence, DataWords, AuxDataInfo and routing fields. It satisfies
 * ITelemetryPacketInfo by exposing the synchro header as IDataPacketHeaderInfo, and on disposal it
 * releases the header, the data words and the AuxDataInfo.
 */
using MessagePack;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry
{
    [MessagePackObject]
    [ExcludeFromCodeCoverage]
    public class SynchroTelemetryPacketInfo : ITelemetryPacketInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        [Key(1)]
        public readonly SynchroPacketHeaderInfo SynchroHeaderInfo;

        /// <summary>
        /// Unlike the row packet, there is no AddressInfo. The header argument is assigned last, to
        /// SynchroHeaderInfo, and every argument is kept as passed without checks.
        /// </summary>
        public SynchroTelemetryPacketInfo(
            SynchroPacketHeaderInfo headerInfo,
            DataWords dataWords,
            AuxDataInfo auxDataInfo,
            ulong packetBaseSequence,
            string dataSource,
            string sessionKey,
            ulong dataBufferId,
            ulong messageId,
            bool offloadData)
        {
            DataWords = dataWords;
            AuxDataInfo = auxDataInfo;
            PacketBaseSequence = packetBaseSequence;
            DataSource = dataSource;
            SessionKey = sessionKey;
            DataBufferId = dataBufferId;
            MessageId = messageId;
            OffloadData = offloadData;
            SynchroHeaderInfo = headerInfo;
        }

        [Key(2)]
        public ulong PacketBaseSequence { get; }

        /// <summary>
        /// HeaderInfo is computed from SynchroHeaderInfo, so keys 1 and 3 serialize the same header
        /// object.
        /// </summary>
        [Key(3)]
        public IDataPacketHeaderInfo HeaderInfo => SynchroHeaderInfo;

        [Key(4)]
        public DataWords DataWords { get; }

        [Key(5)]
        public AuxDataInfo AuxDataInfo { get; }

        [Key(6)]
        public string DataSource { get; }

        [Key(7)]
        public string SessionKey { get; }

        [Key(8)]
        public ulong DataBufferId { get; }

        [Key(9)]
        public ulong MessageId { get; }

        [Key(10)]
        public bool OffloadData { get; }

        /// <summary>
        /// Disposing HeaderInfo disposes the SynchroPacketHeaderInfo, which in turn disposes its
        /// block id, format info and delta Words.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                HeaderInfo.Dispose();
                DataWords.Dispose();
                AuxDataInfo.Dispose();
            }

            disposed = true;
        }
    }
}
