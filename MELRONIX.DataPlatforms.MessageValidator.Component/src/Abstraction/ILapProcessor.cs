/*
 * Takes stats packets one at a time and raises NewLapStarted with a ValidatedLapPacketInfo;
 * Process itself returns nothing.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System;
    using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
    using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;

    public interface ILapProcessor
    {
        event EventHandler<ValidatedLapPacketInfo> NewLapStarted;

        void Process(StatsPacketInfo statsPacketInfo);
    }
}
