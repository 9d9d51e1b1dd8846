/*
 * One static list per element type, shared by every caller that reads Empty<T>.List.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector
{
    public static class Empty<T>
    {
        public static readonly List<T> List = new List<T>();
    }
}
