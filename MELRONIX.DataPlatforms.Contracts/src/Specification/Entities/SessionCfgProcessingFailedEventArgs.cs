/*
 * Event arguments for a failed CFG processing, carrying the session key, the uint config id and an
 * error message as get-only properties.
 */
namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public class SessionCfgProcessingFailedEventArgs : EventArgs
{
    public SessionCfgProcessingFailedEventArgs(string sessionKey, uint configId, string errorMessage)
    {
        SessionKey   = sessionKey;
        ConfigId     = configId;
        ErrorMessage = errorMessage;
    }

    public string SessionKey   { get; }
    public uint   ConfigId     { get; }
    public string ErrorMessage { get; }
}
