namespace MELRONIX.DataPlatforms.Abstractions.Services;

public interface ICancellationTokenProvider
{
    CancellationToken Provide();

    /// <summary>
    /// Cancel is meant to cancel the tokens handed out by Provide.
    /// </summary>
    void Cancel();
}
