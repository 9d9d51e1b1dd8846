/*
 * Event arguments pairing a session key with the PgvResultInfo produced for that session, both
 * held in public readonly fields.
 */
namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public class SessionPgvProcessedEventArgs : EventArgs
{
    public readonly PgvResultInfo PgvResultInfo;
    public readonly string         SessionKey;

    public SessionPgvProcessedEventArgs(string sessionKey, PgvResultInfo pgvResultInfo)      
    {
        SessionKey    = sessionKey;
        PgvResultInfo = pgvResultInfo;
    }
}
