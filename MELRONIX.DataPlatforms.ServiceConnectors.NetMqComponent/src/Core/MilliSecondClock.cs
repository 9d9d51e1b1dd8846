/*
 * Drives registered receivers from one process-wide timer with a 1 ms interval. Start hooks the
 * handler only once. Each tick copies the receiver list under its lock and calls every receiver in
 * turn.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Timers;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Abstractions;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Core
{
    [ExcludeFromCodeCoverage]
    public static class MilliSecondClock
    {
        private static bool started;
        
        private static readonly System.Timers.Timer Timer = new System.Timers.Timer(1);

        private static readonly List<IClockReceiver> Receivers = new List<IClockReceiver>();
        
        public static void Start()
        {
            if (started)
                return;
            started = true;
            Timer.Elapsed += Timer_Elapsed;
            Timer.Enabled = true;
        }

        public static void Register(IClockReceiver clockReceiver)
        {
            lock (Receivers)
                Receivers.Add(clockReceiver);
        }

        private static void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Turning the timer off during the callbacks keeps ticks from overlapping, so the next
            // tick comes only after all receivers return.
            Timer.Enabled = false;
            IClockReceiver[] snapshot;
            lock (Receivers)
                snapshot = Receivers.ToArray();
            foreach (var item in snapshot)
                item.OnClockReceive();
            Timer.Enabled = true;
        }
    }
}
