/*
 * Reads a discovery input section: a parameter-count word followed by that many records, each made
 * of a name of length 64, a type-location word and a double-word address, read in that order. The
 * stopwatch ticks spent are stored on the result.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using System.Diagnostics;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigDiscoveryInputSectionSerialiser : IConfigDiscoveryInputSectionSerialiser
{
    public ConfigDiscoveryInputSection Deserialise(StarBinaryReader reader, ElcbSectionHeader header)
    {
        Stopwatch stopWatch = Stopwatch.StartNew();
        var retVal = new ConfigDiscoveryInputSection()
        {
            Header = header,
            NumberofParameters = reader.ReadUInt16()
        };

        retVal.Parameter = ReadParameters(reader, retVal.NumberofParameters);
        retVal.TimeToProcessInTicks = stopWatch.ElapsedTicks;
        return retVal;
    }

    private static InputParameter[] ReadParameters(StarBinaryReader reader, int wNumberofParameters)
    {
        // A count of 0 gives an empty array, and nothing is read past the count word.
        InputParameter[] parameters = new InputParameter[wNumberofParameters];

        for (int index = 0; index < wNumberofParameters; index++)
        {
            InputParameter parameter = new InputParameter()
            {
                ParamName = reader.ReadStringFromArray(64), //mtp_sParameterName
                TypeLocation = reader.ReadUInt16(), //mt_wTypeLocation
                pwAddress = reader.ReadDWord(), //mt_pwAddress
            };
            parameters[index] = parameter;
        }
        return parameters;
    }
}
