/*
 * Builds one session end DTO from a validated end of session block and forwards it to the injected
 * handler. The DTO takes the block's data source, session key, message id, buffer id and offload
 * data, with no parsing step.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal class EndSessionInfoHandler : IHandler<ValidatedEndOfSessionInfo>
    {
        private readonly IHandler<SessionEndDto> sessionEndDtoHandler;

        public EndSessionInfoHandler(IHandler<SessionEndDto> sessionEndDtoHandler)
        {
            this.sessionEndDtoHandler = sessionEndDtoHandler;
        }

        public void Handle(ValidatedEndOfSessionInfo obj)
        {
            this.sessionEndDtoHandler.Handle(new SessionEndDto(obj.DataSource, obj.SessionKey, obj.MessageId, obj.DataBufferId, obj.OffloadData));
        }
    }
}
