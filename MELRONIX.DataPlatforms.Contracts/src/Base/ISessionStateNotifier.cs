using System;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

namespace MELRONIX.DataPlatforms.Contracts.Base;

/// <summary>
/// A notifier is also a listener: the On calls it receives are matched by the events below.
/// </summary>
public interface ISessionStateNotifier : ISessionStateListener
{
    /// <summary>
    ///     Raised when a new Telemetry session starts.
    /// </summary>
    event EventHandler<SessionStateChangeInfo> SessionStarted;

    /// <summary>
    ///     Raised when a Telemetry session ends for any reason.
    /// </summary>
    event EventHandler<SessionStateChangeInfo> SessionStopped;

    /// <summary>
    ///     Raised when the Telemetry data provider starts receiving "Live Stream" data.
    /// </summary>
    event EventHandler<SessionStateChangeInfo> LiveStreamReceivingStarted;

    /// <summary>
    /// Raised when the Telemetry data provider completes receiving "Live Stream" data.
    /// </summary>
    event EventHandler<SessionStateChangeInfo> LiveStreamReceivingCompleted;


    /// <summary>
    ///     Raised when the Telemetry data provider starts processing "Live Stream" data.
    /// </summary>
    event EventHandler<SessionStateChangeInfo> LiveStreamProcessingStarted;

    /// <summary>
    ///     Raised then the Telemetry data provider completes processing "Live Stream" data.
    /// </summary>
    event EventHandler<SessionStateChangeInfo> LiveStreamProcessingCompleted;

    /// <summary>
    ///     Raised when the Telemetry data provider starts receiving offloading data.
    /// </summary>
    event EventHandler<SessionStateChangeInfo> OffloadingReceivingStarted;

    /// <summary>
    ///     Raised when the Telemetry data provider completes receiving offloading data.
    /// </summary>
    event EventHandler<SessionStateChangeInfo> OffloadingReceivingCompleted;

    /// <summary>
    ///     Raised when the Telemetry data provider starts processing offloading data.
    /// </summary>
    event EventHandler<SessionStateChangeInfo> OffloadingProcessingStarted;

    /// <summary>
    ///     Raised when the Telemetry data provider completes processing of offloading data.
    /// </summary>
    event EventHandler<SessionStateChangeInfo> OffloadingProcessingCompleted;
}
