/*
 * Reads a .cfg file into a CfgConfigObject. The constructor obtains a config serialiser from
 * SerialiserFactory once, and each Read loads the whole file and deserialises it.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Factories;

namespace MELRONIX.DataPlatforms.Specifications.Core.Helpers;

public class CfgConfigFileReader : ICfgConfigFileReader
{
    private readonly StarProcessor.Core.Serialisers.Cfg.IConfigSerialiser _cfgSerialiser;

    public CfgConfigFileReader()
    {
        var serialiserFactory = new SerialiserFactory();
        _cfgSerialiser = serialiserFactory.CreateConfigSerialiser();
    }

    public IConfigObject Read(string filePath)
    {
        var fileInfo = new FileInfo(filePath);
        // The file name without its extension is passed along, e.g. "00001A2B.cfg" gives
        // "00001A2B".
        var config = _cfgSerialiser.Deserialise(File.ReadAllBytes(filePath), fileInfo.Name.Replace(fileInfo.Extension, ""));
        return new CfgConfigObject(config);
    }
}
