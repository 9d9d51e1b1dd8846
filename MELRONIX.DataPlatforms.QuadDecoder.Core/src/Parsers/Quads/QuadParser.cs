/*
 * Routes a data buffer to a decoder by its record data type: RetranQuadEx buffers are built into
 * quads, Ampex buffers yield no quads, and any other type is logged as an error and also yields
 * none.
 */
using System;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Builders;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads
{
    internal sealed class QuadParser : IQuadParser
    {
        private readonly ILogger logger;
        private readonly IRetranExQuadBuilder retranExQuadBuilder;

        public QuadParser(
            ILogger logger,
            IRetranExQuadBuilder retranExQuadBuilder)
        {
            this.logger = logger;
            this.retranExQuadBuilder = retranExQuadBuilder;
        }

        /// <summary>
        /// Never throws for an unsupported type, so an empty array may mean the buffer was skipped
        /// rather than empty.
        /// </summary>
        public IBaseQuad[] Parse(DataBuffer dataBuffer)
        {
            if (dataBuffer.RecordDataType == RecordDataType.RetranQuadEx)
            {
               return retranExQuadBuilder.Build(dataBuffer);
            }

            if (dataBuffer.RecordDataType == RecordDataType.Ampex)
            {
                // Ampex is accepted silently, without the error log that other unsupported types
                // get.
                return Array.Empty<IBaseQuad>();
            }

            logger.Error($"Telemetry type {dataBuffer.RecordDataType} not implemented.");
            return Array.Empty<IBaseQuad>();
        }
    }
}
