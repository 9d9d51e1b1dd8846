/*
 * Builds one session start DTO from a validated start of session block's data source, session key,
 * message id, buffer id and offload data, and forwards it to the injected handler without parsing.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal class StartSessionInfoHandler : IHandler<ValidatedStartOfSessionInfo>
    {
        private readonly IHandler<SessionStartDto> sessionStartDtoHandler;

        public StartSessionInfoHandler(IHandler<SessionStartDto> sessionStartDtoHandler)
        {
            this.sessionStartDtoHandler = sessionStartDtoHandler;
        }

        public void Handle(ValidatedStartOfSessionInfo obj)
        {
            this.sessionStartDtoHandler.Handle(new SessionStartDto(obj.DataSource, obj.SessionKey, obj.MessageId, obj.DataBufferId, obj.OffloadData));
        }
    }
}
