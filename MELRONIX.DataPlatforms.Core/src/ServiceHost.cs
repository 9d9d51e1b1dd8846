/*
 * Drives the lifecycle of the services in an IServicesRepository, either one service picked by Id
 * or every service in a matching state. Single-service methods use FetchService to find a service
 * by Id and allowed state, then call that service's own transition; bulk methods filter
 * AllServices by state and act on each match in repository order. Services call back into
 * OnServiceStateChange after each transition, which maps the action name to one of the host's
 * events. Each operation logs failures and rethrows them, and Terminate and WaitToTerminate pair
 * through a shared AutoResetEvent so one caller can block until shutdown.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.Core.Dto;

namespace MELRONIX.DataPlatforms.Core;

public class ServiceHost : IServicesHost
{
    private readonly CancellationToken cancellationToken;
    private readonly ILogger logger;
    private readonly IServicesRepository servicesRepository;
    /// <summary>
    /// Starts unsignaled; Terminate sets it and WaitToTerminate waits on it. Being auto-reset, one
    /// Set releases a single waiter and then resets, and a Set made before any wait stays pending
    /// so the next WaitToTerminate returns at once.
    /// </summary>
    private readonly AutoResetEvent autoResetEvent = new(false);

    public ServiceHost(ILogger logger, ICancellationTokenProvider cancellationTokenProvider,
        IServicesRepository servicesRepository) : this(logger, cancellationTokenProvider,
        servicesRepository, null)
    {
    }

    /// <summary>
    /// The token is taken from the provider once here and reused by every Terminate and
    /// WaitToTerminate call.
    /// </summary>
    public ServiceHost(ILogger logger, ICancellationTokenProvider cancellationTokenProvider,
        IServicesRepository servicesRepository, IServiceProvider? serviceProvider)
    {
        cancellationToken = cancellationTokenProvider.Provide();
        this.logger = logger;
        this.servicesRepository = servicesRepository;
        ServiceProvider = serviceProvider;
    }

    public event EventHandler<IService>? ServicesInitiationComplete;
    public event EventHandler<IService>? ServicesStartedComplete;
    public event EventHandler<IService>? ServicesStoppedComplete;
    public event EventHandler<IService>? ServicesRestartComplete;
    public event EventHandler<IService>? ServicesPausedComplete;
    public event EventHandler<IService>? ServicesResumeComplete;
    /// <summary>
    /// Raised only by InitiateAll after its loop; Service instances subscribe to it during their
    /// own Initiate to run their after-all setup.
    /// </summary>
    public event EventHandler<DateTime>? InitiateAllComplete;
    public event EventHandler<DateTime>? TerminationComplete;

    /// <summary>
    /// Read from the repository on every use, so services added later are included in bulk actions.
    /// </summary>
    public IReadOnlyList<IService> AllServices => servicesRepository.GetAll();

    public IServiceProvider? ServiceProvider { get; }

    /// <summary>
    /// Only an UnInitiated service matches, so the Id of an already initiated service is reported
    /// as not found rather than initiated again; this path never raises InitiateAllComplete.
    /// </summary>
    public async Task Initiate(string id)
    {
        try
        {
            var fetchedServiceInfo = FetchService(id, "Initiate", new List<ServiceState> { ServiceState.UnInitiated });

            if (!fetchedServiceInfo.Found)
            {
                logger.Warning($"no service found with {id} id to {nameof(Initiate)}. {Environment.NewLine}");
                return;
            }

            await fetchedServiceInfo.Service.Initiate(this);
            logger.Info("service:" + fetchedServiceInfo.Service.Name + " initiation completed and ready to start");
        }
        catch (Exception e)
        {
            logger.Error("initiation exception:" + e);
            // Rethrowing after logging gives the caller the original exception.
            throw;
        }
    }

    /// <summary>
    /// Initiates in repository order without filtering by state; Service.Initiate returns without
    /// action for services already initiated. If any service throws, the loop stops, later services
    /// stay UnInitiated and InitiateAllComplete is not raised.
    /// </summary>
    public async Task InitiateAll()
    {
        try
        {
            foreach (var service in AllServices)
            {
                logger.Info("initiating " + service.Name);
                await service.Initiate(this);
            }

            logger.Info("all service initiation completed and ready to start");
            InitiateAllComplete?.Invoke(this, DateTime.Now);
        }
        catch (Exception e)
        {
            logger.Error("initiation exception:" + e);
            throw;
        }
    }

    /// <summary>
    /// Services pass the action name after each transition, and it must match a case exactly:
    /// "Pause" raises ServicesPausedComplete with the service as argument, while any other text is
    /// only logged.
    /// </summary>
    public void OnServiceStateChange(IService service, string action)
    {
        switch (action)
        {
            case "Initiate":
                ServicesInitiationComplete?.Invoke(this, service);
                break;
            case "Start":
                ServicesStartedComplete?.Invoke(this, service);
                break;
            case "Pause":
                ServicesPausedComplete?.Invoke(this, service);
                break;
            case "Stop":
                ServicesStoppedComplete?.Invoke(this, service);
                break;
            case "Resume":
                ServicesResumeComplete?.Invoke(this, service);
                break;
            case "Restart":
                ServicesRestartComplete?.Invoke(this, service);
                break;
            default:
                logger.Info("the action handler for " + action + " is not implemented yet");
                break;
        }
    }

    public async Task Pause(string id)
    {
        try
        {
            var fetchedServiceInfo = FetchService(id, "Pause", new List<ServiceState> { ServiceState.Running });

            if (!fetchedServiceInfo.Found)
            {
                logger.Warning($"no service found with {id} id to {nameof(Pause)}. {Environment.NewLine}");
                return;
            }

            // The service checks its own state again under its lock, so if the state changed after
            // FetchService, the call only logs a warning.
            await fetchedServiceInfo.Service.Pause();
        }
        catch (Exception e)
        {
            logger.Error("pausing exception:" + e);
            throw;
        }
    }

    public async Task PauseAll()
    {
        try
        {
            // Materialised before the loop so the empty check and the loop work on the same set of
            // services; an exception from one service skips the rest.
            var runningServices = AllServices.Where(i => i.State == ServiceState.Running).ToList();

            if (runningServices.Count == 0)
            {
                logger.Warning("no service found with valid state for PauseAll action. " + Environment.NewLine);
                return;
            }

            foreach (var service in runningServices)
            {
                logger.Info(
                    $"{DateTime.Now.TimeOfDay}: doing {nameof(PauseAll)} on  {service.Name} service with  type of {service.GetType()}{Environment.NewLine}");
                await service.Pause();
            }
        }
        catch (Exception e)
        {
            logger.Error("pausing all exception:" + e);
            throw;
        }
    }

    public async Task Restart(string id)
    {
        try
        {
            var fetchedServiceInfo = FetchService(id, "Restart", new List<ServiceState> { ServiceState.Running });

            if (!fetchedServiceInfo.Found)
            {
                logger.Warning($"no service found with {id} id to {nameof(Restart)}. {Environment.NewLine}");
                return;
            }

            await fetchedServiceInfo.Service.Restart();
        }
        catch (Exception e)
        {
            logger.Error("restarting exception:" + e);
            throw;
        }
    }

    public async Task RestartAll()
    {
        try
        {
            var runningServices = AllServices.Where(i => i.State == ServiceState.Running).ToList();

            if (runningServices.Count == 0)
            {
                logger.Warning("no service found with valid state for RestartAll action. " + Environment.NewLine);
                return;
            }

            // Filters AllServices again rather than reusing runningServices; Restart leaves each
            // service Running, so this set matches the one counted above unless states change in
            // between.
            foreach (var service in AllServices.Where(i => i.State == ServiceState.Running))
            {
                logger.Info(
                    $"{DateTime.Now.TimeOfDay}: doing {nameof(RestartAll)} on  {service.Name} service with  type of {service.GetType()}" +
                    Environment.NewLine);
                await service.Restart();
            }
        }
        catch (Exception e)
        {
            logger.Error("restarting all exception:" + e);
            throw;
        }
    }

    public async Task Resume(string id)
    {
        try
        {
            var fetchedServiceInfo = FetchService(id, "Resume", new List<ServiceState> { ServiceState.Paused });

            if (!fetchedServiceInfo.Found)
            {
                logger.Warning($"no service found with {id} id to {nameof(Resume)}. {Environment.NewLine}");
                return;
            }

            await fetchedServiceInfo.Service.Resume();
        }
        catch (Exception e)
        {
            logger.Error("resuming exception:" + e);
            throw;
        }
    }

    public async Task ResumeAll()
    {
        try
        {
            var pausedServices = AllServices.Where(i => i.State == ServiceState.Paused).ToList();

            if (pausedServices.Count == 0)
            {
                logger.Warning("no service found with valid state for ResumeAll action. " + Environment.NewLine);
                return;
            }

            foreach (var service in pausedServices)
            {
                logger.Info(
                    $"{DateTime.Now.TimeOfDay}: doing {nameof(ResumeAll)} on  {service.Name} service with  type of {service.GetType()}" +
                    Environment.NewLine);
                await service.Resume();
            }
        }
        catch (Exception e)
        {
            logger.Error("resuming all exception:" + e);
            throw;
        }
    }


    public async Task Start(string id)
    {
        try
        {
            var fetchedServiceInfo = FetchService(id, "Start",
                new List<ServiceState> { ServiceState.Initiated, ServiceState.Stopped });

            if (!fetchedServiceInfo.Found)
            {
                logger.Warning($"no service found with {id} id to {nameof(Start)}. {Environment.NewLine}");
                return;
            }

            await fetchedServiceInfo.Service.Start();
        }
        catch (Exception e)
        {
            logger.Error("starting exception:" + e);
            throw;
        }
    }

    public async Task StartAll()
    {
        try
        {
            var startableServices = AllServices
                .Where(i => i.State is ServiceState.Initiated or ServiceState.Stopped).ToList();

            if (startableServices.Count == 0)
            {
                logger.Warning("no service found with valid state for StartAll action. " + Environment.NewLine);
                return;
            }

            // Filters AllServices again rather than reusing startableServices; each started
            // service becomes Running and is no longer matched.
            foreach (var service in AllServices.Where(i => i.State is ServiceState.Initiated or ServiceState.Stopped))
            {
                logger.Info(
                    $"{DateTime.Now.TimeOfDay}: doing {nameof(StartAll)} on  {service.Name} service with  type of {service.GetType()}" +
                    Environment.NewLine);
                await service.Start();
            }
        }
        catch (Exception e)
        {
            logger.Error("starting all exception:" + e);
            throw;
        }
    }

    public async Task Stop(string id)
    {
        try
        {
            var fetchedServiceInfo = FetchService(id, "Stop", new List<ServiceState> { ServiceState.Running });

            if (!fetchedServiceInfo.Found)
            {
                logger.Warning($"no service found with {id} id to {nameof(Stop)}. {Environment.NewLine}");
                return;
            }

            await fetchedServiceInfo.Service.Stop();
        }
        catch (Exception e)
        {
            logger.Error("stopping exception:" + e);
            throw;
        }
    }

    public async Task StopAll()
    {
        try
        {
            var runningServices = AllServices.Where(i => i.State == ServiceState.Running).ToList();

            if (runningServices.Count == 0)
            {
                logger.Warning("no service found with valid state for StopAll action. " + Environment.NewLine);
                return;
            }

            foreach (var service in runningServices)
            {
                logger.Info(
                    $"{DateTime.Now.TimeOfDay}: doing {nameof(StopAll)} on  {service.Name} service with  type of {service.GetType()}{Environment.NewLine}");
                await service.Stop();
            }
        }
        catch (Exception e)
        {
            logger.Error("stopping all exception:" + e);
            throw;
        }
    }

    /// <summary>
    /// TerminationComplete is raised and logged only after the event is set, so a pending
    /// WaitToTerminate may already be released when handlers run.
    /// </summary>
    public async Task Terminate()
    {
        try
        {
            // If the token is already cancelled, the task never runs and the await throws, so the
            // event is not set and TerminationComplete is not raised; the error is logged and
            // rethrown.
            await Task.Run(() => autoResetEvent.Set(), cancellationToken);
            var now = DateTime.Now;
            TerminationComplete?.Invoke(this, now);
            logger.Info($"terminating called at {now.TimeOfDay}");
        }
        catch (Exception e)
        {
            logger.Error("termination exception:" + e);
            throw;
        }
    }

    public async Task WaitToTerminate()
    {
        try
        {
            // WaitOne occupies a thread pool thread until Terminate signals. The token only
            // prevents the task from starting; once WaitOne is running, cancelling does not
            // release it.
            await Task.Run(() => autoResetEvent.WaitOne(), cancellationToken);
            logger.Info($"waiting finished at {DateTime.Now.TimeOfDay}");
        }
        catch (Exception e)
        {
            logger.Error("waiting to termination exception:" + e);
            throw;
        }
    }

    /// <summary>
    /// Returns Found true with the service only when the Id matches and the current state is in
    /// allowedStates; an unknown Id and a known Id in the wrong state give the same empty result.
    /// Example: Stop on a Paused service finds nothing because only Running is allowed, and the
    /// caller then logs a second warning.
    /// </summary>
    private FetchedServiceInfo FetchService(string id, string action,
        IEnumerable<ServiceState> allowedStates)
    {
        // Takes the first match in repository order, so with duplicate Ids the earlier service
        // wins.
        var theService = AllServices.FirstOrDefault(i => i.Id == id && allowedStates.Contains(i.State));

        if (theService is null)
        {
            logger.Warning(
                $"Service with Id {id} is not found or the state is not valid for {action} action. {Environment.NewLine}");
            return new FetchedServiceInfo();
        }

        logger.Info(
            $"{DateTime.Now.TimeOfDay}: doing {action} on  {theService.Name} service with Id {theService.Id} and type of {theService.GetType()}{Environment.NewLine}");

        return new FetchedServiceInfo(true, theService);
    }
}
