/*
 * Trigger identified by a tuple of session key and unsigned id; tuples compare by value, so equal
 * pairs give equal keys.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration
{
    public interface IRdaProcessingTrigger
    {
        (string sessionKey, uint id) Key { get; }
    }
}
