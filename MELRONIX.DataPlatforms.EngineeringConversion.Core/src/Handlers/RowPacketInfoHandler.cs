/*
 * Parses a validated row block into row packets, each paired with its error packets. Rows go to
 * one handler and errors to another, and each row is sent before its own errors. The block is
 * disposed once every pair has been dispatched.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal sealed class RowPacketInfoHandler : IHandler<ValidatedRowPacketInfo>
    {
        private readonly IHandler<RowDataPacketDto> rowDtoHandler;
        private readonly IHandler<ErrorPacketDto> errorDtoHandler;
        private readonly IRowPacketInfoParser rowPacketInfoParser;

        public RowPacketInfoHandler(
            IRowPacketInfoParser rowPacketInfoParser,
            IHandler<RowDataPacketDto> rowDtoHandler,
            IHandler<ErrorPacketDto> errorDtoHandler)
        {
            this.rowDtoHandler = rowDtoHandler;
            this.errorDtoHandler = errorDtoHandler;
            this.rowPacketInfoParser = rowPacketInfoParser;
        }

        public void Handle(ValidatedRowPacketInfo obj)
        {
            // Disposal comes after the foreach completes, so parsing done lazily during
            // enumeration still sees a live block. Disposal also runs when parsing or a handler
            // throws.
            using (obj)
            {
                foreach ((RowDataPacketDto Item1, System.Collections.Generic.IReadOnlyList<ErrorPacketDto> Item2) info in this.rowPacketInfoParser.Parse(obj))
                {
                    this.rowDtoHandler.Handle(info.Item1);

                    // A row whose error list is empty sends nothing to the error handler.
                    foreach (var error in info.Item2)
                    {
                        this.errorDtoHandler.Handle(error);
                    }
                }
            }
        }
    }
}
