/*
 * Event data that pairs a received payload of any type with the name of the endpoint that
 * delivered it.
 */
using System;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Contracts {
    public class ReceivedDataEventArgs<T> : EventArgs {
        public readonly T   Data;
        public readonly string EndpointName;

        /// <summary>
        /// Neither argument is checked, so null values reach handlers as given.
        /// </summary>
        public ReceivedDataEventArgs(string endpointName, T data) {
            EndpointName = endpointName;
            Data         = data;
        }
    }
}
