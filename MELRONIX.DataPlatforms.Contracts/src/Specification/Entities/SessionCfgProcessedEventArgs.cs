/*
 * Event arguments pairing a session key with the CfgResultInfo produced for that session, both
 * held in public readonly fields.
 */
namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public class SessionCfgProcessedEventArgs : EventArgs
{
    public readonly CfgResultInfo CfgResultInfo;
    public readonly string         SessionKey;

    public SessionCfgProcessedEventArgs(string sessionKey, CfgResultInfo cfgResultInfo)      
    {
        SessionKey    = sessionKey;
        CfgResultInfo = cfgResultInfo;
    }
}
