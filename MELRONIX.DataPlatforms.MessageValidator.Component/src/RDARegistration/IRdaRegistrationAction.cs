/*
 * RDA registration that initialises and clears its state per session and executes a read-only
 * batch of triggers.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration
{
    using System.Collections.Generic;

    public interface IRdaRegistrationAction
    {
        void InitialiseRdaValidatorForSession(string sessionKey);

        void Execute(IReadOnlyList<IRdaProcessingTrigger> triggersList);

        void ClearRdaInfoForSession(string sessionKey);
    }
}
