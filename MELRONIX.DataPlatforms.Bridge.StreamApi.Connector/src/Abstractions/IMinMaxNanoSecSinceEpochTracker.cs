/*
 * Declares a per-session timestamp tracker: values go in singly or as lists, and a nullable
 * minimum and maximum come out per key, with per-key or full clearing.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions
{
    internal interface IMinMaxNanoSecSinceEpochTracker
    {
        void Track(string sessionKey, IReadOnlyList<ulong> timestamps);
        void Track(string sessionKey, ulong timestamp);

        ulong? GetMin(string sessionKey);
        ulong? GetMax(string sessionKey);

        void Clear(string sessionKey);

        void ClearAll();
    }
}
