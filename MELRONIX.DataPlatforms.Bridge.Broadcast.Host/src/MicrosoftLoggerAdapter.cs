/*
 * Lets components that take the Abstractions ILogger write through a Microsoft.Extensions.Logging
 * logger, mapping each of the five level methods to the matching Log extension.
 */
using Microsoft.Extensions.Logging;
using ILogger = MELRONIX.DataPlatforms.Abstractions.Logging.ILogger;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Host;

/// <summary>
/// Adapts Microsoft.Extensions.Logging to the Abstractions logger interface.
/// </summary>
internal sealed class MicrosoftLoggerAdapter : ILogger
{
    private readonly Microsoft.Extensions.Logging.ILogger logger;

    public MicrosoftLoggerAdapter(Microsoft.Extensions.Logging.ILogger logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// The text is passed as the value for the "{Message}" template rather than as the template
    /// itself, so braces inside a message are not parsed as placeholders.
    /// </summary>
    public void Debug(string message) => logger.LogDebug("{Message}", message);

    public void Error(string message) => logger.LogError("{Message}", message);

    public void Info(string message) => logger.LogInformation("{Message}", message);

    public void Warning(string message) => logger.LogWarning("{Message}", message);

    public void Trace(string message) => logger.LogTrace("{Message}", message);
}
