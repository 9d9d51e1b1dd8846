/*
 * Declares a parameterless factory for writing request flow gates.
 */
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct
{
    internal interface IWritingRequestFlowGateFactory
    {
        IWritingRequestFlowGate Create();
    }
}
