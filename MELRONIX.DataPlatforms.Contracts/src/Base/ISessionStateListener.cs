using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

namespace MELRONIX.DataPlatforms.Contracts.Base;

public interface ISessionStateListener
{
    /// <summary>
    ///     Notifies the listener that a session has started.
    /// </summary>
    /// <param name="dataSource">The Data Source to which the session applies</param>
    /// <param name="sessionKey">The key for the session that was started</param>
    void OnStart(string dataSource, string sessionKey);


    /// <summary>
    ///     Notifies the listener that a session has stopped
    /// </summary>
    /// <param name="dataSource">The Data Source to which the session applies</param>
    /// <param name="sessionKey">The key for the session that was stopped</param>
    void OnStop(string dataSource, string sessionKey);


    /// <summary>
    /// The live stream receiving and processing notifications come as started and completed pairs,
    /// each keyed by data source and session key.
    /// </summary>
    void OnLiveStreamReceivingStarted(string dataSource, string sessionKey);

    void OnLiveStreamReceivingCompleted(string dataSource, string sessionKey);

    void OnLiveStreamProcessingStarted(string dataSource, string sessionKey);


    void OnLiveStreamProcessingCompleted(string dataSource, string sessionKey);


    /// <summary>
    /// The offloading notifications follow the same pairs as the live stream ones, for receiving
    /// and then for processing.
    /// </summary>
    void OnOffloadingReceivingStarted(string dataSource, string sessionKey);


    void OnOffloadingReceivingCompleted(string dataSource, string sessionKey);


    void OnOffloadingProcessingStarted(string dataSource, string sessionKey);

    void OnOffloadingProcessingCompleted(string dataSource, string sessionKey);
}
