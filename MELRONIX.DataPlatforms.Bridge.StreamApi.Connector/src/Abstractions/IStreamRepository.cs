/*
 * Declares per-session storage of stream names, each with a ulong counter that is incremented and
 * read by session key and stream.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions
{
    public interface IStreamRepository
    {
        bool Add(string sessionKey, string stream);
        IReadOnlyList<string> GetAll(string sessionKey);
        void Clear(string sessionKey);
        void IncrementStreamCounter(string sessionKey, string stream);
        ulong GetStreamCounter(string sessionKey, string stream);
    }
}
