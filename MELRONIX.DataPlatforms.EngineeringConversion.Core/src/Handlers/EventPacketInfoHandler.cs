/*
 * Runs a validated event block through the event parser and forwards every resulting event DTO,
 * one call each, to the downstream event handler.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal sealed class EventPacketInfoHandler : IHandler<ValidatedEventPacketInfo>
    {
        private readonly IEventPacketInfoParser eventPacketInfoParser;
        private readonly IHandler<EventPacketDto> eventPacketDtoHandler;

        public EventPacketInfoHandler(
            IEventPacketInfoParser eventPacketInfoParser,
            IHandler<EventPacketDto> eventPacketDtoHandler)
        {
            this.eventPacketInfoParser = eventPacketInfoParser;
            this.eventPacketDtoHandler = eventPacketDtoHandler;
        }

        public void Handle(ValidatedEventPacketInfo obj)
        {
            // Dispatch happens inside the enumeration, so the handler sees each DTO before the
            // next one is taken from the parser. A parser that yields nothing leads to no
            // downstream calls.
            foreach (var eventPacketDto in this.eventPacketInfoParser.Parse(obj))
            {
                this.eventPacketDtoHandler.Handle(eventPacketDto);
            }
        }
    }
}
