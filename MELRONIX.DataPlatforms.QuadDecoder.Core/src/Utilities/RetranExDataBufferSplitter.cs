/*
 * Cuts a raw data buffer of back-to-back packages, each made of a leader, data and a trailer, into
 * raw quads taken from the data part. The data part must hold a whole number of quads and the
 * buffer a whole number of packages. Each quad's bytes are copied into a scratch array, turned
 * into words by the injected factory, and stamped with the buffer's timestamp.
 */
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Factories;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Base;
using System;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Utilities
{
    internal sealed class RetranExDataBufferSplitter : IDataBufferSplitter
    {
        private readonly IRawQuadWordFactory rawQuadWordFactory;

        public RetranExDataBufferSplitter(IRawQuadWordFactory rawQuadWordFactory)
        {
            this.rawQuadWordFactory = rawQuadWordFactory;
        }

        public RawQuad[] Split(DataBuffer dataBuffer)
        {
            // A null buffer yields an empty array rather than an error; an empty buffer passes
            // both checks and also yields an empty array.
            if (dataBuffer.Buffer == null)
            {
                return Array.Empty<RawQuad>();
            }

            if (dataBuffer.PackageDataLength % RetranExQuadConstants.SizeOfRetranQuadExInBytes != 0)
            {
                throw new BusinessException("The package data length is not valid based on the RetranQuadEx size");
            }

            var packageLength = dataBuffer.PackageDataLength +
                                dataBuffer.PackageLeaderLength +
                                dataBuffer.PackageTrailerLength;

            // If the leader, data and trailer lengths are all zero, this modulo throws
            // DivideByZeroException.
            if (dataBuffer.Buffer.Length % packageLength != 0)
            {
                throw new BusinessException(
                    "The data buffer length is not valid based on PackageDataLength, PackageLeaderLength and PackageTrailerLength");
            }

            var retranExCount = dataBuffer.PackageDataLength / RetranExQuadConstants.SizeOfRetranQuadExInBytes;
            // Example: a data length of two quads, a 4-byte leader, a 2-byte trailer and a buffer
            // of three packages give six slots; package 1, quad 0 lands at index 2.
            var rawQuadsArray = new RawQuad[dataBuffer.Buffer.Length / packageLength * retranExCount];
            // One scratch array is refilled before each factory call.
            byte[] retranExPayload = new byte[RetranExQuadConstants.SizeOfRetranQuadExInBytes];

            for (var packetStart = 0; packetStart < dataBuffer.Buffer.Length; packetStart += packageLength)
            {
                for (var i = 0; i < retranExCount; i++)
                {
                    // Leader bytes are skipped by the offset, and trailer bytes are never read.
                    Array.Copy(dataBuffer.Buffer,
                        packetStart + dataBuffer.PackageLeaderLength + (i * RetranExQuadConstants.SizeOfRetranQuadExInBytes),
                        retranExPayload,
                        0,
                        RetranExQuadConstants.SizeOfRetranQuadExInBytes);

                    var rawQuadWords = rawQuadWordFactory.Create(retranExPayload);
                    rawQuadsArray[packetStart / packageLength * retranExCount + i] =
                        new RawQuad(rawQuadWords, dataBuffer.TimestampEpoch);
                }
            }

            return rawQuadsArray;
        }
    }
}
