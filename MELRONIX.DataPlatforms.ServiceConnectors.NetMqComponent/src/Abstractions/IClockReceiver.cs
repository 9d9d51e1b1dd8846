/*
 * Callback run on each tick of the shared millisecond timer.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Abstractions
{
    public interface IClockReceiver
    {
        void OnClockReceive();
    }
}
