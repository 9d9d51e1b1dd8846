/*
 * Reads a discovery output section: a parameter-count word, then that many records, each made of a
 * name of length 64, a type-location word, an application id word, a controller id byte and a
 * two-word address, read in that order. The processing time is stored on the result.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using System.Diagnostics;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigDiscoveryOutputSectionSerialiser: IConfigDiscoveryOutputSectionSerialiser
{
    public ConfigDiscoveryOutputSection Deserialise(StarBinaryReader reader, ElcbSectionHeader header)
    {
        Stopwatch stopWatch = Stopwatch.StartNew();
        var retVal = new ConfigDiscoveryOutputSection()
        {
            Header = header,
            NumberofParameters = reader.ReadUInt16()
        };
        
        retVal.Parameters = ReadParameters(reader, retVal.NumberofParameters);
        retVal.TimeToProcessInTicks = stopWatch.ElapsedTicks;
        return retVal;
    }
    
    private static OutputParameter[] ReadParameters(StarBinaryReader reader, int numberofParameters)
    {
        // A count of 0 gives an empty array, and nothing is read past the count word.
        OutputParameter[] parameters = new OutputParameter[numberofParameters];

        for (int index = 0; index < numberofParameters; index++)
        {
            // The controller id is a single byte, so the address words start one byte after the
            // application id. C# evaluates arguments left to right, so the first address word read
            // becomes the first argument to MakeLong.
            OutputParameter parameter = new OutputParameter()
            {
                ParamName = reader.ReadStringFromArray(64),      //mtp_sParameterName
                TypeLocation = reader.ReadUInt16(),              //mt_wTypeLocation
                AppId = reader.ReadUInt16(),                     //mt_sAppId
                ControllerId = reader.ReadByte(),                //mt_ucControllerId
                pwAddress  = (uint)MinWinDefH.MakeLong(
                    reader.ReadUInt16(), reader.ReadUInt16()),     //mt_pwAddress
            };
            parameters[index] = parameter;
        }
        return parameters;
    }
}
