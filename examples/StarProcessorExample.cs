using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.StarProcessor.Core.Factories;
using MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Xml;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.PromMetrics;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;

namespace MELRONIX.DataPlatforms.Examples;

/// <summary>
/// Finds the CFG in a folder, loads it and the PGVs it references by id, prints what it found and
/// writes both as A9 XML.
/// </summary>
public static class StarProcessorExample
{
    public static int Run(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: star-processor <folder with a .cfg and its .pgv> [output folder]");
            return 1;
        }

        var folder = args[0];
        // Without a second argument the XML files are written into the input folder.
        var output = args.Length > 1 ? args[1] : folder;
        // Subfolders are searched too. Only the first .cfg found is used, and enumeration order is
        // not guaranteed.
        var cfgFile = Directory.EnumerateFiles(folder, "*.cfg", SearchOption.AllDirectories).FirstOrDefault();
        if (cfgFile is null)
        {
            Console.Error.WriteLine($"No .cfg file in '{folder}'");
            return 1;
        }

        var logger = new ConsoleLogger();
        var factory = new SerialiserFactory();
        var fileSystem = new FileSystemService(new FileService());
        using var configs = new FileConfigRepository(logger, new RepositoryMetrics("example-cfg"), factory, fileSystem);
        using var pgvs = new FilePgvRepository(logger, new RepositoryMetrics("example-pgv"), factory, fileSystem);
        // Both repositories search the same folder, so the PGVs must sit under it as well.
        configs.SetConfigDirectoryRoots([folder]);
        pgvs.SetPgvDirectoryRoots([folder]);

        // The config id is the file name up to the first dot, read as hex. For example,
        // "1A2B3C4D.cfg" gives 0x1A2B3C4D = 439041101. A name that is not hex throws
        // FormatException, which is not caught here.
        var configId = Convert.ToInt64(Path.GetFileName(cfgFile).Split('.')[0], 16);
        var config = configs.GetConfig(configId);
        if (config is null)
        {
            Console.Error.WriteLine($"CFG {configId:X8} could not be loaded");
            return 1;
        }

        var a9 = new A9Serializer(new A9XmlFactory());
        Console.WriteLine($"CFG {config.ConfigIdHex}: {config.ParameterDetailsSection?.ParamList.Count ?? 0} parameters, " +
                          $"{config.VirtualParameterSection?.CArchive?.MeasParams.Count ?? 0} virtual parameters, " +
                          $"{config.ValidationFailures.Count} validation failures");
        // The folder must exist before the first Save.
        Directory.CreateDirectory(output);
        a9.GenerateXml(config).Save(Path.Combine(output, config.ConfigIdHex + ".cfg.xml"));

        foreach (var pgvInfo in config.GetReferencedPgvInfos())
        {
            // A PGV that is not found is reported and skipped; the run still returns 0.
            var pgv = pgvs.GetPgv(pgvInfo.ProgramId, pgvInfo.AppId, pgvInfo.PathHint);
            Console.WriteLine($"  app {pgvInfo.AppName} ({pgvInfo.AppId:X4}) needs PGV {pgvInfo.Name}: " +
                              (pgv is null ? "not found" : $"{pgv.Body.ParamsDescription.Params.Count} parameters, encrypted {pgv.IsEncrypted}"));
            if (pgv is not null)
            {
                // Save replaces any file of the same name.
                a9.GenerateXml(pgv).Save(Path.Combine(output, pgvInfo.Name + ".pgv.xml"));
            }
        }

        Console.WriteLine($"A9 XML written to '{output}'");
        return 0;
    }
}
