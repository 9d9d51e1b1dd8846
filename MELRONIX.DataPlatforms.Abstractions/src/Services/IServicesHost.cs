namespace MELRONIX.DataPlatforms.Abstractions.Services;

public interface IServicesHost
{
    /// <summary>
    /// Per-service events carry the service concerned; InitiateAllComplete and TerminationComplete
    /// carry a time instead.
    /// </summary>
    event EventHandler<IService>? ServicesInitiationComplete;

    event EventHandler<IService>? ServicesStartedComplete;

    event EventHandler<IService>? ServicesStoppedComplete;

    event EventHandler<IService>? ServicesRestartComplete;

    event EventHandler<IService>? ServicesPausedComplete;

    event EventHandler<IService>? ServicesResumeComplete;

    event EventHandler<DateTime>? InitiateAllComplete;

    event EventHandler<DateTime>? TerminationComplete;

    IReadOnlyList<IService> AllServices { get; }

    /// <summary>
    /// Nullable, so callers must cope with a host that has no service provider.
    /// </summary>
    IServiceProvider? ServiceProvider { get; }

    void OnServiceStateChange(IService service, string action);

    Task Initiate(string id);

    Task InitiateAll();

    Task Start(string id);

    Task StartAll();

    Task Stop(string id);

    Task StopAll();

    Task Pause(string id);

    Task PauseAll();

    Task Resume(string id);

    Task ResumeAll();

    Task Restart(string id);

    Task RestartAll();

    Task Terminate();

    Task WaitToTerminate();
}
