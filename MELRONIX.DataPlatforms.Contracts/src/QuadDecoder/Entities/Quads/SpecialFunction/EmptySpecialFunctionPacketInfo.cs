/*
 * A special-function packet with no payload beyond its AuxDataInfo and routing fields: data
 * source, session key, buffer id, message id and offload flag. It is serialized with MessagePack
 * by the numeric keys on its properties, and disposing it disposes the AuxDataInfo it holds.
 */
using MessagePack;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction
{
    [MessagePackObject]
    [ExcludeFromCodeCoverage]
    public class EmptySpecialFunctionPacketInfo : ISpecialFunctionPacketInfo
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public EmptySpecialFunctionPacketInfo(
            AuxDataInfo auxDataInfo,
            string dataSource,
            string sessionKey,
            ulong dataBufferId,
            ulong messageId,
            bool offloadData)
        {
            AuxDataInfo = auxDataInfo;
            DataSource = dataSource;
            SessionKey = sessionKey;
            MessageId = messageId;
            DataBufferId = dataBufferId;
            OffloadData = offloadData;
        }

        /// <summary>
        /// Keys fix each member's position in the MessagePack layout. MessageId is key 4 and
        /// DataBufferId is key 5, the reverse of the constructor's parameter order. Changing a key
        /// number therefore changes the wire format, while reordering the constructor does not.
        /// </summary>
        [Key(1)]
        public AuxDataInfo AuxDataInfo { get; }

        [Key(2)]
        public string DataSource { get; }

        [Key(3)]
        public string SessionKey { get; }

        [Key(4)]
        public ulong MessageId { get; }

        [Key(5)]
        public ulong DataBufferId { get; }

        [Key(6)]
        public bool OffloadData { get; }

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
