/*
 * Runs a validated periodic block through a single injected periodic parser and passes each
 * resulting periodic data DTO to the downstream handler. Unlike the batch handler, it does not
 * check whether the packet type is compressed, so the parser injected here receives every block.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal sealed class PeriodicPacketInfoHandler : IHandler<ValidatedPeriodicPacketInfo>
    {
        private readonly IPeriodicPacketInfoParser periodicPacketInfoParser;
        private readonly IHandler<PeriodicDataPacketDto> periodicDataPacketDtoHandler;

        public PeriodicPacketInfoHandler(IPeriodicPacketInfoParser periodicPacketInfoParser, IHandler<PeriodicDataPacketDto> periodicDataPacketDtoHandler)
        {
            this.periodicPacketInfoParser = periodicPacketInfoParser;
            this.periodicDataPacketDtoHandler = periodicDataPacketDtoHandler;
        }

        public void Handle(ValidatedPeriodicPacketInfo obj)
        {
            // Each DTO is handled as it is enumerated, so downstream work interleaves with
            // parsing.
            foreach (var periodicDataPacketDto in this.periodicPacketInfoParser.Parse(obj))
            {
                this.periodicDataPacketDtoHandler.Handle(periodicDataPacketDto);
            }
        }
    }
}
