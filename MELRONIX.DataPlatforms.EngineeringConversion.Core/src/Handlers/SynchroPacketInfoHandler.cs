/*
 * Parses one validated synchro packet into synchro data DTOs and forwards each to the downstream
 * handler in the order the parser returned them.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal class SynchroPacketInfoHandler : IHandler<ValidatedSynchroPacketInfo>
    {
        private readonly ISynchroPacketInfoParser synchroPacketInfoParser;
        private readonly IHandler<SynchroDataPacketDto> synchroDataPacketDtoHandler;

        public SynchroPacketInfoHandler(ISynchroPacketInfoParser synchroPacketInfoParser, IHandler<SynchroDataPacketDto> synchroDataPacketDtoHandler)
        {
            this.synchroPacketInfoParser = synchroPacketInfoParser;
            this.synchroDataPacketDtoHandler = synchroDataPacketDtoHandler;
        }

        /// <summary>
        /// An empty parse result forwards nothing. An exception from the parser or a downstream
        /// call is not caught here, so the remaining DTOs are skipped and the caller sees the
        /// exception.
        /// </summary>
        public void Handle(ValidatedSynchroPacketInfo obj)
        {
            var synchroDataPacketDtos = synchroPacketInfoParser.Parse(obj);

            foreach (SynchroDataPacketDto synchroDataPacketDto in synchroDataPacketDtos)
            {
                synchroDataPacketDtoHandler.Handle(synchroDataPacketDto);
            }
        }
    }
}
