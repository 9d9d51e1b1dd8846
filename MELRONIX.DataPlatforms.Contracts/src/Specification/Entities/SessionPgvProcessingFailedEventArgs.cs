/*
 * Event arguments for a failed PGV processing, carrying the session key, the uint PGV id and an
 * error message as get-only properties.
 */
namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public class SessionPgvProcessingFailedEventArgs : EventArgs
{
    public SessionPgvProcessingFailedEventArgs(string sessionKey, uint pgvId, string errorMessage)
    {
        SessionKey   = sessionKey;
        PgvId        = pgvId;
        ErrorMessage = errorMessage;
    }

    public string SessionKey   { get; }
    public uint   PgvId        { get; }
    public string ErrorMessage { get; }
}
