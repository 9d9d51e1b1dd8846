/*
 * Exposes the results of processing session config only as events: one for a config processed with
 * Rda, and two for failures, of the config itself or of Pgv.
 */
using System;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.Base;

public interface IConfigPacketProcessor
{
    event EventHandler<SessionCfgProcessedEventArgs> ProcessedConfigWithRda;


    event EventHandler<SessionCfgProcessingFailedEventArgs> ConfigProcessingFailed;


    event EventHandler<SessionPgvProcessingFailedEventArgs> PgvProcessingFailed;
}
