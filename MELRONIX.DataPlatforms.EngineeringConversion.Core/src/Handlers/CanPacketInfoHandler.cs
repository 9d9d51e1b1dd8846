/*
 * Turns one validated CAN block into CAN packet DTOs through the injected parser. Each DTO is
 * passed to the downstream handler one at a time, in the order the parser yields them.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal class CanPacketInfoHandler : IHandler<ValidatedCanPacketInfo>
    {
        private readonly ICanPacketInfoParser canPacketInfoParser;
        private readonly IHandler<CanPacketDto> canPacketDtoHandler;

        public CanPacketInfoHandler(ICanPacketInfoParser canPacketInfoParser, IHandler<CanPacketDto> canPacketDtoHandler)
        {
            this.canPacketInfoParser = canPacketInfoParser;
            this.canPacketDtoHandler = canPacketDtoHandler;
        }

        public void Handle(ValidatedCanPacketInfo obj)
        {
            // Each DTO is forwarded as soon as it is enumerated, so an exception in the parser or
            // the handler leaves the earlier DTOs already delivered.
            foreach (var canPacketDto in this.canPacketInfoParser.Parse(obj))
            {
                this.canPacketDtoHandler.Handle(canPacketDto);
            }
        }
    }
}
