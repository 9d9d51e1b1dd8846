using System;
using System.Linq;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.SpecialFunction
{
    internal sealed class LapTriggerSourceTypeParser : ILapTriggerSourceTypeParser
    {
        /// <summary>
        /// Any value between the lowest and highest enum value is cast, even when it falls in a gap
        /// between defined members. Values outside that range map to Default.
        /// </summary>
        public LapTriggerSourceType Parse(Word input)
        {
            return IsInRange(input.Value) ? (LapTriggerSourceType)input.Value : LapTriggerSourceType.Default;
        }

        private static bool IsInRange(ushort value)
        {
            // The enum values are read again on every call.
            var values = Enum.GetValues(typeof(LapTriggerSourceType)).Cast<int>().OrderBy(x => x).ToList();
            return value >= values.First() && value <= values.Last();
        }
    }
}
