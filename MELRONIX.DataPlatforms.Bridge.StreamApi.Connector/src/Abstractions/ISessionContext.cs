/*
 * Declares session state that checks whether a key is active and sets the active key per session
 * type.
 */
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions
{
    public interface ISessionContext
    {
        bool IsKeyActive(string sessionKey);
        void SetActiveKeyForType(string sessionType, string newSessionKey);
    }
}
