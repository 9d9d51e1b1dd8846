/*
 * Maps a validated coverage cursor block to a single cursor update DTO and hands it to the
 * downstream handler, with no parser involved.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Handlers
{
    internal class CoverageCursorInfoHandler : IHandler<ValidatedCoverageCursorInfo>
    {
        private readonly IHandler<CoverageCursorUpdateDto> coverageCursorUpdateDtoHandler;

        public CoverageCursorInfoHandler(IHandler<CoverageCursorUpdateDto> coverageCursorUpdateDtoHandler)
        {
            this.coverageCursorUpdateDtoHandler = coverageCursorUpdateDtoHandler;
        }

        public void Handle(ValidatedCoverageCursorInfo obj)
        {
            // The cursor time comes from the nested cursor block info; the other arguments are
            // copied from the block itself, in the order the DTO constructor expects.
            this.coverageCursorUpdateDtoHandler.Handle(new CoverageCursorUpdateDto(obj.DataSource, obj.SessionKey, obj.MessageId, obj.DataBufferId, obj.CoverageCursorBlockInfo.CoverageCursorTime, obj.OffloadData));
        }
    }
}
