/*
 * Creates one cancellation source at construction and hands out its token. Cancel cancels that
 * source, and with no reset, every later Provide returns the same already-cancelled token.
 */
using System.Threading;
using MELRONIX.DataPlatforms.Abstractions.Services;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core;

public class CancellationTokenProvider : ICancellationTokenProvider
{
    private readonly CancellationToken cancellationToken;
    private readonly CancellationTokenSource cancellationTokenSource;

    public CancellationTokenProvider()
    {
        cancellationTokenSource = new CancellationTokenSource();
        cancellationToken = cancellationTokenSource.Token;
    }

    public void Cancel()
    {
        cancellationTokenSource.Cancel();
    }

    public CancellationToken Provide()
    {
        return cancellationToken;
    }
}
