/*
 * Reads pgv files into PgvConfigObject instances using a pgv serialiser obtained from
 * SerialiserFactory in the constructor. Both methods read the whole file and pass the file name
 * without its extension. Each wraps the result with a new RowChannelInfoParser.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Parsers;
using MELRONIX.DataPlatforms.StarProcessor.Core.Factories;

namespace MELRONIX.DataPlatforms.Specifications.Core.Helpers;

public class PgvConfigFileReader : IPgvConfigFileReader
{
    private readonly StarProcessor.Core.Serialisers.Pgv.IPgvSerialiser _pgvSerialiser;

    public PgvConfigFileReader()
    {
        var serialiserFactory = new SerialiserFactory();
        _pgvSerialiser = serialiserFactory.CreatePgvSerialiser();
    }

    public IConfigObject Read(string filePath)
    {
        var fileInfo = new FileInfo(filePath);
        // Read passes false as the third argument, while ReadHeader passes true.
        var config = _pgvSerialiser.Deserialise(File.ReadAllBytes(filePath), fileInfo.Name.Replace(fileInfo.Extension, ""), false);
        return new PgvConfigObject(config, new RowChannelInfoParser());
    }

    public IConfigObject ReadHeader(string filePath)
    {
        var fileInfo = new FileInfo(filePath);
        // This is the only difference from Read; the returned object type is the same.
        var config = _pgvSerialiser.Deserialise(File.ReadAllBytes(filePath), fileInfo.Name.Replace(fileInfo.Extension, ""), true);
        return new PgvConfigObject(config, new RowChannelInfoParser());
    }
}
