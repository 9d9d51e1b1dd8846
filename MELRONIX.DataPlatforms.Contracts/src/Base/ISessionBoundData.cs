/*
 * Ties an item to a session by key and marks whether it is offload data.
 */
namespace MELRONIX.DataPlatforms.Contracts.Base;

public interface ISessionBoundData
{
    string SessionKey { get; }
    bool OffloadData { get; }
}
