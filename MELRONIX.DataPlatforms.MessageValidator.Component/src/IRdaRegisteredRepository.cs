/*
 * Reports whether a session key and config id pair is registered.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component
{
    internal interface IRdaRegisteredRepository
    {
        bool IsRegistered((string sessionKey, int configId) value);
    }
}
