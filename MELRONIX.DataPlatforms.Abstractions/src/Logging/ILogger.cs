namespace MELRONIX.DataPlatforms.Abstractions.Logging;

/// <summary>
/// Four levels from Debug to Error, each taking a finished message string.
/// </summary>
public interface ILogger
{
    void Debug(string message);

    void Info(string message);

    void Warning(string message);

    void Error(string message);
}
