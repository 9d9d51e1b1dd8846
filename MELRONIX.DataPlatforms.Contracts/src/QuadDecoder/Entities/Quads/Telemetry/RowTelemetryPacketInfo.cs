/*
 * A MessagePack-serializable telemetry packet in row format, holding a RowPacketHeaderInfo,
 * address info, a base sequence number, the packet's DataWords and AuxDataInfo, plus routing
 * fields. HeaderInfo also exposes the row header as IDataPacketHeaderInfo, and Dispose reaches the
 * header through that property.
 */
using MessagePack;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry
{
    [MessagePackObject]
    [ExcludeFromCodeCoverage]
    public class RowTelemetryPacketInfo(
        RowPacketHeaderInfo headerInfo,
        DataWords dataWords,
        AuxDataInfo auxDataInfo,
        ulong packetBaseSequence,
        AddressInfo addressInfo,
        string dataSource,
        string sessionKey,
        ulong dataBufferId,
        ulong messageId,
        bool offloadData)
        : ITelemetryPacketInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [Key(1)]
        public readonly RowPacketHeaderInfo RowHeaderInfo = headerInfo;

        [Key(2)]
        public AddressInfo AddressInfo { get; } = addressInfo;

        [Key(3)]
        public ulong PacketBaseSequence { get; } = packetBaseSequence;

        /// <summary>
        /// HeaderInfo is computed from RowHeaderInfo rather than stored, so keys 1 and 4 both refer
        /// to the same header object.
        /// </summary>
        [Key(4)]
        public IDataPacketHeaderInfo HeaderInfo => RowHeaderInfo;

        [Key(5)]
        public DataWords DataWords { get; } = dataWords;

        [Key(6)]
        public AuxDataInfo AuxDataInfo { get; } = auxDataInfo;

        [Key(7)]
        public string DataSource { get; } = dataSource;

        [Key(8)]
        public string SessionKey { get; } = sessionKey;

        [Key(9)]
        public ulong DataBufferId { get; } = dataBufferId;

        [Key(10)]
        public ulong MessageId { get; } = messageId;

        [Key(11)]
        public bool OffloadData { get; } = offloadData;

        /// <summary>
        /// Disposes the address info, the header, the data words and the AuxDataInfo, in that
        /// order. The header is reached through the HeaderInfo view of RowHeaderInfo, and the flag
        /// stops a second call from repeating the sequence.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                AddressInfo.Dispose();
                HeaderInfo.Dispose();
                DataWords.Dispose();
                AuxDataInfo.Dispose();
            }

            disposed = true;
        }
    }
}
