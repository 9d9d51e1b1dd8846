/*
 * Inspects buffered blocks and raises PacketStartTimeSet with a session and a ulong timestamp.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System;

    public interface IPacketStartTimeNotifier
    {
        event EventHandler<(string session, ulong timestamp)> PacketStartTimeSet;

        void CheckForStartTime(IBufferedMessageBlockInfo bufferedMessageBlockInfo);
    }
}
