/*
 * Parses a validated lap block into lap DTOs and passes each DTO to the injected lap handler, in
 * the order the parser yields them.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal sealed class LapPacketInfoHandler : IHandler<ValidatedLapPacketInfo>
    {
        private readonly ILapPacketInfoParser lapPacketInfoParser;
        private readonly IHandler<LapPacketDto> lapHandler;

        public LapPacketInfoHandler(ILapPacketInfoParser lapPacketInfoParser, IHandler<LapPacketDto> lapHandler)
        {
            this.lapPacketInfoParser = lapPacketInfoParser;
            this.lapHandler = lapHandler;
        }

        public void Handle(ValidatedLapPacketInfo obj)
        {
            // An exception from the parser or the handler stops the loop, and DTOs already handled
            // are not revisited.
            foreach (var lapPacketDto in this.lapPacketInfoParser.Parse(obj))
            {
                this.lapHandler.Handle(lapPacketDto);
            }
        }
    }
}
