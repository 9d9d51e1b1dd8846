namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration
{
    public interface IRdaProcessingTrigger
    {
        (string SessionKey, uint ValueControllerId) Key { get; }
    }
}
