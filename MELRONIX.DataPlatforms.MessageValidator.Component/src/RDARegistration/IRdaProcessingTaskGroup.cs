/*
 * Receives processed PGV triggers and checksum triggers, and reports through four events:
 * processing completed, essential PGV set, trigger action executed and default checksum set.
 * InitialiseRdaForSession takes the session key.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration
{
    using System;
    using System.Collections.Generic;

    public interface IRdaProcessingTaskGroup
    {
        event EventHandler<RdaProcessingCompleteEventArg> ProcessCompleted;

        event EventHandler<RdaEssentialPgvSet> EssentialPgvSet;

        event EventHandler<RdaTriggerActionExecutedEventArgs> TriggerActionExecuted;

        event EventHandler<RegistrationInfo> DefaultChecksumSet;

        void OnCfgProcessed(IReadOnlyList<PgvProcessedTrigger> processedPgvs);

        void CheckSumReceived(RdaCheckSumCapturedTrigger pgvProcessedTrigger);

        void InitialiseRdaForSession(string sessionKey);
    }
}
