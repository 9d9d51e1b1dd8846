/*
 * Creates a new pass-through gate on each call; the gate holds no fields.
 */
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct
{
    internal class SequentialWritingRequestFlowGateFactory : IWritingRequestFlowGateFactory
    {
        public IWritingRequestFlowGate Create()
        {
            return new SequentialWritingPacketFlowGate();
        }
    }
}
