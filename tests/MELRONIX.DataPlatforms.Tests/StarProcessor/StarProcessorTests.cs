/*
 * Checks handling of configuration (cfg) and program (pgv) files. It covers deserialising both
 * kinds from StarTestFiles bytes, finding them on disk through the file repositories, exporting
 * them as A9 XML, and the byte-order and conversion lookups on CfgConfiguration. Serialisers come
 * from SerialiserFactory, with the expected id passed as a hex string. Repositories combine a
 * serialiser factory with a FileSystemService over real temporary folders. The error cases check
 * which failures throw, which become validation failures and which are only logged.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Factories;
using MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Xml;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models.Adapters;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.PromMetrics;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;

namespace MELRONIX.DataPlatforms.Tests.StarProcessor;

/// <summary>
/// xUnit creates a new instance for each test, so every test gets its own temporary folder. Dispose
/// removes it recursively afterwards if the test created it.
/// </summary>
public sealed class StarProcessorTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "star-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    [Fact]
    public void Cfg_is_read_with_its_measured_and_virtual_parameters_and_referenced_pgv()
    {
        // The config id is passed as eight uppercase hex digits. A mismatched id shows up as a
        // validation failure rather than an exception, as the last test checks.
        var config = new SerialiserFactory().CreateConfigSerialiser().Deserialise(StarTestFiles.CfgBytes(), $"{StarTestFiles.ConfigId:X8}");

        Assert.Equal(StarTestFiles.ConfigId, config.ConfigId);
        Assert.Empty(config.ValidationFailures);
        var measured = Assert.Single(config.ParameterDetailsSection!.ParamList);
        Assert.Equal(StarTestFiles.MeasuredParameter, measured.MeasParam.Param!.Name);
        Assert.Equal(StarTestFiles.ConversionName, measured.Conv.RationalConv!.Conv.Identifier);
        Assert.Equal(0.5, measured.Conv.RationalConv.Coeffs.fRaw);
        var virtualParameter = Assert.Single(config.VirtualParameterSection!.CArchive.MeasParams);
        Assert.Equal(ParamType.Virtual, virtualParameter.Type);
        Assert.Equal(StarTestFiles.VirtualExpression, virtualParameter.FuncIdent!.Expression);

        // The cfg references exactly one pgv, and the application-name map returns that pgv's
        // fully qualified id for the app.
        var pgvInfo = Assert.Single(config.GetReferencedPgvInfos());
        Assert.Equal((StarTestFiles.ProgramId, StarTestFiles.AppId, "COMMS1"), (pgvInfo.ProgramId, pgvInfo.AppId, pgvInfo.CommsPath));
        Assert.Equal(pgvInfo.FullyQualifiedId, config.GetApplicationNamesToFullyQualifiedIds()[StarTestFiles.AppName]);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Pgv_is_read_plain_and_behind_the_crypto_header(bool encrypted)
    {
        var bytes = encrypted ? StarTestFiles.EncryptedPgvBytes() : StarTestFiles.PgvBytes();

        // The program id goes in as four hex digits. Plain and encrypted input must decode to the
        // same program, app, parameter and conversion; only IsEncrypted differs.
        var pgv = new SerialiserFactory().CreatePgvSerialiser().Deserialise(bytes, $"{StarTestFiles.ProgramId:X4}", false);

        Assert.Equal(encrypted, pgv.IsEncrypted);
        Assert.Equal(StarTestFiles.ProgramId, pgv.GetProgramId());
        Assert.Equal(StarTestFiles.AppId, pgv.GetAppId());
        Assert.Equal(StarTestFiles.MeasuredParameter, Assert.Single(pgv.Body.ParamsDescription.Params).Key);
        Assert.Equal(StarTestFiles.ConversionName, Assert.Single(pgv.Body.ParamsDescription.Conversions).Name);
    }

    [Fact]
    public void Repositories_find_cfg_and_pgv_by_id_in_folders_and_copy_them_under_the_local_path()
    {
        // Files are written two levels down, under root/sub, with the pgv encrypted. Lookup
        // therefore has to search below the configured root and decrypt.
        StarTestFiles.Write(Path.Combine(folder, "root", "sub"), encryptPgv: true);
        var local = Path.Combine(folder, "local");
        var fileSystem = new FileSystemService(new FileService());
        using var configs = new FileConfigRepository(new TestLogger(), new RepositoryMetrics("cfg-test"), new SerialiserFactory(), fileSystem);
        using var pgvs = new FilePgvRepository(new TestLogger(), new RepositoryMetrics("pgv-test"), new SerialiserFactory(), fileSystem);
        Assert.True(((IConfigRepository)configs).EnableMetrics(new RepositoryMetrics("cfg-test")));
        Assert.True(((IPgvRepository)pgvs).EnableMetrics(new RepositoryMetrics("pgv-test")));
        // With a local path set, a found cfg is expected to be copied there, keeping its path
        // relative to the root. That is why the check below looks under local/sub.
        configs.SetLocalPath(local, true);
        configs.SetConfigDirectoryRoots([Path.Combine(folder, "root")]);
        pgvs.SetPgvDirectoryRoots([Path.Combine(folder, "root")]);

        var config = configs.GetConfig(StarTestFiles.ConfigId);
        var pgvInfo = config!.GetReferencedPgvInfos()[0];
        var pgv = pgvs.GetPgv(pgvInfo.ProgramId, pgvInfo.AppId, pgvInfo.PathHint);

        Assert.Equal(StarTestFiles.ConfigId, config.ConfigId);
        Assert.Equal(pgvInfo.FullyQualifiedId, pgv!.GetFullQualifiedAppId());
        Assert.True(File.Exists(Path.Combine(local, "sub", StarTestFiles.CfgFileName)));
        // An unknown program id yields null rather than an exception.
        Assert.Null(pgvs.GetPgv(0x4321, StarTestFiles.AppId));
    }

    [Fact]
    public void Cfg_and_pgv_export_to_a9_xml()
    {
        var factory = new SerialiserFactory();
        var config = factory.CreateConfigSerialiser().Deserialise(StarTestFiles.CfgBytes(), $"{StarTestFiles.ConfigId:X8}");
        var pgv = factory.CreatePgvSerialiser().Deserialise(StarTestFiles.PgvBytes(), $"{StarTestFiles.ProgramId:X4}", false);
        var serializer = new A9Serializer(new A9XmlFactory());
        // An editable scalar parameter is added so the pgv export has an EditParameters section.
        // Its units and MaxRefresh of 25 should reappear as the Units and Display/MaxRefresh text.
        pgv.Body.ParamsDescription.ScalarParams.Add(new ScalarParam { Name = "pEdit", EditParam = new EditParam
        {
            RecordLayoutHolder = new IdObject { Identifier = "UWORD" },
            MeasParam = new MeasParam { IdObject = new IdObject { Identifier = "pEdit" }, Units = "bar", MaxRefresh = 25 }
        } });

        var configXml = serializer.GenerateXml(config).OuterXml;
        var pgvXml = serializer.GenerateXml(pgv);
        var edit = pgvXml.SelectSingleNode("//EditParameters/Parameter")!;

        Assert.Contains(StarTestFiles.MeasuredParameter, configXml);
        Assert.Contains(StarTestFiles.VirtualExpression, configXml);
        Assert.Contains(StarTestFiles.ConversionName, pgvXml.OuterXml);
        Assert.Contains(StarTestFiles.MeasuredParameter, pgvXml.OuterXml);
        Assert.Equal(("bar", "25"), (edit["Units"]?.InnerText, edit["Display"]?["MaxRefresh"]?.InnerText));
    }

    [Fact]
    public void Buffers_in_a_range_that_agree_give_their_byte_order_and_ones_that_differ_give_unknown()
    {
        var configuration = new CfgConfiguration(StarTestFiles.ConfigId);
        // Buffer 1 has two adjacent big-endian ranges covering 0x00 to 0x1F. Buffer 2 covers the
        // same span but switches to little-endian at 0x10.
        configuration.AddBufferByteOrders([new BufferByteOrder(1, ByteOrder.BigEndian, 0x00, 0x0F), new BufferByteOrder(1, ByteOrder.BigEndian, 0x10, 0x1F),
            new BufferByteOrder(2, ByteOrder.BigEndian, 0x00, 0x0F), new BufferByteOrder(2, ByteOrder.LittleEndian, 0x10, 0x1F)]);

        // A query spanning both ranges returns their common order when the ranges agree, and
        // Unknown when they differ.
        Assert.Equal(ByteOrder.BigEndian, configuration.GetByteOrder(1, 0x00, 0x1F));
        Assert.Equal(ByteOrder.Unknown, configuration.GetByteOrder(2, 0x00, 0x1F));
    }

    [Fact]
    public void Configuration_finds_rational_and_formula_conversions_by_name()
    {
        var logger = new TestLogger();
        var configuration = new CfgConfiguration(StarTestFiles.ConfigId);
        var c = StarTestFiles.Coefficients;
        // Both conversions are registered under the same application name and index, so
        // GetConversions returns two of them. GetConversion finds each one by its own name.
        configuration.AddConversions(StarTestFiles.AppName, 1, new List<IValueConversion>
        {
            new RationalConversion(StarTestFiles.ConversionName, StarTestFiles.Units, "%5.1f", c[0], c[1], c[2], c[3], c[4], c[5], logger),
            new FormulaConversion("DOUBLE_PLUS_ONE", "", "%f", "fconv_dummy*2+1", new ExpressionAdapter("fconv_dummy*2+1"), logger)
        });

        Assert.Equal(40.0, configuration.GetConversion(StarTestFiles.ConversionName).Calculate(100));
        // The formula fconv_dummy*2+1 with input 3 gives 3*2+1 = 7.
        Assert.Equal(7.0, configuration.GetConversion("DOUBLE_PLUS_ONE").Calculate(3));
        Assert.Equal(2, configuration.GetConversions(StarTestFiles.AppName, 1).Count);
    }

    [Fact]
    public void Bad_names_and_corrupt_files_give_the_errors_of_the_code()
    {
        var factory = new SerialiserFactory();
        var cfg = StarTestFiles.CfgBytes();

        // A non-hex id fails parsing outright, and a pgv cut to 40 bytes throws. A well-formed but
        // different id only adds a ConfigId validation failure.
        Assert.Throws<FormatException>(() => factory.CreateConfigSerialiser().Deserialise(cfg, "not-hex"));
        Assert.ThrowsAny<Exception>(() => factory.CreatePgvSerialiser().Deserialise(StarTestFiles.PgvBytes()[..40], "1234", true));
        var wrongId = factory.CreateConfigSerialiser().Deserialise(cfg, "0A0B0C0E");
        Assert.Contains(wrongId.ValidationFailures, x => x.FailureType == ValidationFailureType.ConfigId);

        // A cfg truncated to 30 bytes is placed where the repository will look. GetConfig does not
        // throw; it returns null and logs an ERROR line saying deserialisation failed.
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, StarTestFiles.CfgFileName), cfg[..30]);
        var logger = new TestLogger();
        using var configs = new FileConfigRepository(logger, new RepositoryMetrics("cfg-corrupt"), factory, new FileSystemService(new FileService()));
        configs.SetConfigDirectoryRoots([folder]);

        Assert.Null(configs.GetConfig(StarTestFiles.ConfigId));
        Assert.Contains(logger.Lines, x => x.StartsWith("ERROR") && x.Contains("failed to deserialise"));
    }
}
