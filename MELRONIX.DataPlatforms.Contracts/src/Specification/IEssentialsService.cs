/*
 * Joins the provider and processor contracts for one session, identified by SessionKey, and raises
 * success or failure events for Cfg and Pgv processing.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.Specification;

/// <inheritdoc />
public interface IEssentialsService : IEssentialsProvider, IEssentialsProcessor
{
    string SessionKey { get; }
    event EventHandler<SessionCfgProcessedEventArgs>? CfgProcessed;
    event EventHandler<SessionCfgProcessingFailedEventArgs>? CfgProcessingFailed;
    event EventHandler<SessionPgvProcessedEventArgs>? PgvProcessed;
    event EventHandler<SessionPgvProcessingFailedEventArgs>? PgvProcessingFailed;
}
