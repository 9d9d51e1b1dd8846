/*
 * Coordinates registration per (session, packed app/version) key. A configuration pass records
 * which keys are essential and passes their processed triggers to one trigger action per key,
 * while checksum triggers arrive separately. When a key's action reports that it ran, the key is
 * marked executed. Once every essential key has run, the infos not yet reported are published as
 * complete. A delayed background pass registers keys still unexecuted after the wait using a fixed
 * checksum. Every call into the registration action goes through one static lock.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.MessageValidator.Component.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

public class RdaProcessingTaskGroup : IRdaProcessingTaskGroup
{
    /// <summary>
    /// For each key, whether its trigger action has raised ActionExecuted. Entries start false when
    /// Add creates the action.
    /// </summary>
    private readonly Dictionary<(string, uint), bool> actionExecutingStatus = new Dictionary<(string, uint), bool>();
    /// <summary>
    /// Holds the essential keys from configuration passes. The bool turns true once the info has
    /// been sent in a ProcessCompleted event, so each info is reported only once.
    /// </summary>
    private readonly Dictionary<(string, uint), Tuple<ProcessInfo, bool>> essentialInfo = new Dictionary<(string, uint), Tuple<ProcessInfo, bool>>();

    /// <summary>
    /// One trigger action per key, created by Add and never removed in this class.
    /// </summary>
    private readonly Dictionary<(string, uint), MultiTriggerAction<(string, uint), IRdaProcessingTrigger>> triggerActions =
        new Dictionary<(string, uint), MultiTriggerAction<(string, uint), IRdaProcessingTrigger>>();

    /// <summary>
    /// The checksum given to keys that are still unexecuted when the default pass's wait ends.
    /// </summary>
    private const string BlockRdaCheckSum = "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";

    private readonly IRdaRegistrationAction rdaRegistrationAction;
    private readonly ILogger logger;
    private readonly long waitTimeInSeconds;
    /// <summary>
    /// Static, so calls into the registration action are serialized across every instance, not just
    /// this one.
    /// </summary>
    private static readonly object ActionLock = new object();
    /// <summary>
    /// triggerLock serializes OnCfgProcessed and CheckSumReceived. registrationLock guards the
    /// status dictionaries, which the delayed task and the ActionExecuted handler share.
    /// </summary>
    private readonly object triggerLock = new object();
    private readonly object registrationLock = new object();
    /// <summary>
    /// Set by each configuration pass and cleared when completion is reported. Completion is only
    /// checked while it is set.
    /// </summary>
    private bool startProcessing;

    public RdaProcessingTaskGroup(IRdaRegistrationAction rdaRegistrationAction, ILogger logger, long waitTimeInSeconds,
        ISessionStateNotifier sessionStateNotifier)
    {
        this.rdaRegistrationAction = rdaRegistrationAction;
        this.logger = logger;
        this.waitTimeInSeconds = waitTimeInSeconds;
        // When a session stops, the registration action's data for that session is cleared under
        // the static lock.
        sessionStateNotifier.SessionStopped += this.SessionStateNotifier_SessionStopped;
    }


    public event EventHandler<RdaProcessingCompleteEventArg> ProcessCompleted;
    public event EventHandler<RdaEssentialPgvSet> EssentialPgvSet;
    public event EventHandler<RdaTriggerActionExecutedEventArgs> TriggerActionExecuted;
    public event EventHandler<RegistrationInfo> DefaultChecksumSet;

    public void InitialiseRdaForSession(string sessionKey)
    {
        lock (ActionLock)
        {
            this.rdaRegistrationAction.InitialiseRdaValidatorForSession(sessionKey);
        }
    }

    public void OnCfgProcessed(IReadOnlyList<PgvProcessedTrigger> processedPgvs)
    {
        lock (this.triggerLock)
        {
            Console.WriteLine();
            // Registers the keys first, so that ActiveTrigger below finds an action for each. Only
            // keys not seen before are returned.
            var keys = this.SetEssentialKeys(processedPgvs.Select(i => new ProcessInfo(i.SessionKey, i.AppId, i.VersionId)).ToList());

            foreach (var trigger in processedPgvs)
            {
                this.ActiveTrigger(trigger);
            }

            // Scheduled on every call, even when all the keys were already known. It returns at
            // once rather than waiting for the delay.
            this.SetDefaultRdaSettingForNotCheckSumProcessed(processedPgvs);

            // The event lists only keys that are new in this call, so repeating a pass with known
            // keys raises nothing.
            if (keys.Count <= 0)
            {
                return;
            }

            this.EssentialPgvSet?.Invoke(this, new RdaEssentialPgvSet(keys, DateTime.Now));
            this.logger.Info("Essential Trigger Set Completed");
        }
    }

    public void CheckSumReceived(RdaCheckSumCapturedTrigger pgvProcessedTrigger)
    {
        lock (this.triggerLock)
        {
            // Creates an action even for a key that no configuration pass has named, so a checksum
            // that arrives first is still handed to it. Such a key is not essential and does not
            // hold back completion.
            this.Add(pgvProcessedTrigger.Key);
            this.ActiveTrigger(pgvProcessedTrigger);
        }
    }

    private void SetDefaultRdaSettingForNotCheckSumProcessed(IEnumerable<PgvProcessedTrigger> processedPgvs)
    {
        _ = Task.Run(async () =>
          {
              await Task.Delay(TimeSpan.FromSeconds(this.waitTimeInSeconds));
              this.logger.Info("Setting Default Checksum");

              lock (this.registrationLock)
              {
                  // Covers every essential key, including keys from earlier passes, not only this
                  // batch's.
                  var notProcessedInfo = this.essentialInfo
                      .Where(info => !this.actionExecutingStatus.ContainsKey(info.Key) || !this.actionExecutingStatus[info.Key])
                      .ToList();
                  // Keys with no matching trigger in this batch give null, which OfType drops.
                  // They are reported as unregistered but are not registered here.
                  var notProcessedTrigger = notProcessedInfo
                      .Select(notProcessKeyValue => processedPgvs.FirstOrDefault(i => i.Key.Item1 == notProcessKeyValue.Key.Item1 && i.Key.Item2 == notProcessKeyValue.Key.Item2)).OfType<PgvProcessedTrigger>()
                      .Select(pgvTrigger => new List<IRdaProcessingTrigger>
                      {
                          pgvTrigger,
                          new RdaCheckSumCapturedTrigger(pgvTrigger.SessionKey, pgvTrigger.AppId, pgvTrigger.VersionId, BlockRdaCheckSum)
                      })
                      .ToList();

                  foreach (var triggerInfo in notProcessedTrigger)
                  {
                      // Calls RdaAction directly rather than through the key's action, so this
                      // path does not itself mark keys executed.
                      this.RdaAction(triggerInfo);
                  }

                  var executedInfo = this.actionExecutingStatus.Where(i => i.Value).Select(i => new RegisteringAppInfo(i.Key.Item1, i.Key.Item2)).ToList();
                  // Includes the keys just registered with the default checksum.
                  var unregisteredInfo = notProcessedInfo.Select(i => new RegisteringAppInfo(i.Key.Item1, i.Key.Item2)).ToList();
                  this.DefaultChecksumSet?.Invoke(this, new RegistrationInfo(DateTime.Now, executedInfo, unregisteredInfo));
                  this.logger.Info("Default Checksum Set");
              }
          });
    }

    /// <summary>
    /// Where is evaluated lazily inside the loop, so a key repeated within one batch is added once.
    /// The repeat is skipped instead of making Dictionary.Add throw.
    /// </summary>
    private IReadOnlyList<ProcessInfo> SetEssentialKeys(IEnumerable<ProcessInfo> processInfos)
    {
        if (!this.startProcessing)
        {
            this.startProcessing = true;
        }

        var returnValue = new List<ProcessInfo>();

        lock (this.registrationLock)
        {
            foreach (var newKey in processInfos.Where(processInfo => !this.essentialInfo.ContainsKey(processInfo.Key)))
            {
                returnValue.Add(newKey);
                this.essentialInfo.Add(newKey.Key, new Tuple<ProcessInfo, bool>(newKey, false));
                this.Add(newKey.Key);
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Runs under registrationLock from the ActionExecuted handler. If there are no essential keys
    /// at all, Any is false and completion is reported at once.
    /// </summary>
    private void CheckProcessComplete()
    {
        if (!this.startProcessing)
        {
            return;
        }

        if (this.essentialInfo.Any(info => !this.actionExecutingStatus.ContainsKey(info.Key) || !this.actionExecutingStatus[info.Key]))
        {
            return;
        }

        this.OnProcessComplete();
    }

    /// <summary>
    /// For example, after a pass with keys A and B completes, both are flagged as reported. A later
    /// pass that adds C then reports only C, once every key has run.
    /// </summary>
    private void OnProcessComplete()
    {
        this.startProcessing = false;
        var processedInfos = this.essentialInfo.Where(i => !i.Value.Item2).Select(i => i.Value.Item1).ToList();
        // Raised before the flags are set, so handlers still see these infos as unreported.
        this.ProcessCompleted?.Invoke(this, new RdaProcessingCompleteEventArg(processedInfos.ToArray(), DateTime.Now));
        foreach (var processedInfo in processedInfos)
        {
            this.essentialInfo[processedInfo.Key] = new Tuple<ProcessInfo, bool>(processedInfo, true);
        }
    }

    private void Add((string, uint) key)
    {
        // Both dictionaries are filled together, so this check also stops
        // actionExecutingStatus.Add from throwing on a repeated key.
        if (this.triggerActions.ContainsKey(key))
        {
            return;
        }

        var multiTriggerAction = new MultiTriggerAction<(string, uint), IRdaProcessingTrigger>(key,
            new[]
            {
                typeof(PgvProcessedTrigger),
                typeof(RdaCheckSumCapturedTrigger)
            },
            this.RdaAction,
            this.logger);
        multiTriggerAction.ActionExecuted += this.MultiTriggerAction_ActionExecuted;
        this.triggerActions.Add(key, multiTriggerAction);
        this.actionExecutingStatus.Add(multiTriggerAction.Key, false);
    }

    private void MultiTriggerAction_ActionExecuted(object sender, ActionExecutedEventArgs<(string, uint)> e)
    {
        lock (this.registrationLock)
        {
            this.actionExecutingStatus[e.Key] = true;
            // The low 16 bits are the app id and the high 16 bits the version id.
            var versionInfo = Helpers.ToVersionInfo(e.Key.Item2);
            this.TriggerActionExecuted?.Invoke(this, new RdaTriggerActionExecutedEventArgs(e.Key.Item1, versionInfo.AppId, versionInfo.VersionId, e.DateTime));
            this.CheckProcessComplete();
        }
    }

    private void ActiveTrigger(IRdaProcessingTrigger trigger)
    {
        // Triggers whose key has no action are dropped silently.
        this.triggerActions.TryGetValue(trigger.Key, out var action);
        action?.ActivateTrigger(trigger);
    }

    private void RdaAction(IReadOnlyList<IRdaProcessingTrigger> triggersList)
    {
        lock (ActionLock)
        {
            this.rdaRegistrationAction.Execute(triggersList);
        }
    }

    private void SessionStateNotifier_SessionStopped(object sender, SessionStateChangeInfo e)
    {
        lock (ActionLock)
        {
            this.rdaRegistrationAction.ClearRdaInfoForSession(e.SessionKey);
        }
    }
}
