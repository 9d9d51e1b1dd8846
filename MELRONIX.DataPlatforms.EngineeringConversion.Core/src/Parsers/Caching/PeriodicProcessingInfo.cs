/*
 * Holds periodic processing data for one parameter in one session: the session, the parameter id
 * and the grouped processing items. All fields are readonly and set once in the constructor. Key
 * combines session and parameter id into one value tuple, which compares by both parts.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers.Caching
{
    internal class PeriodicProcessingInfo
    {
        public readonly string Session;

        public readonly ushort ParamId;

        public readonly IReadOnlyList<GroupedProcessingItem> ProcessingGroupItems;

        public readonly (string, ushort) Key;

        public PeriodicProcessingInfo(
            string session,
            ushort paramId,
            IReadOnlyList<GroupedProcessingItem> processingGroupItems)
        {
            this.Session = session;
            this.ParamId = paramId;
            this.ProcessingGroupItems = processingGroupItems;
            this.Key = (session, paramId);
        }
    }
}
