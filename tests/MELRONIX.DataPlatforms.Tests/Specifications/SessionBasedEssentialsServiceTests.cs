using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Specifications.Core;
using MELRONIX.DataPlatforms.Tests.StarProcessor;

namespace MELRONIX.DataPlatforms.Tests.Specifications;

/// <summary>
/// Each test works in its own temp folder, which is deleted on Dispose.
/// </summary>
public sealed class SessionBasedEssentialsServiceTests : IDisposable
{
    private const string Session = "session-1";
    private readonly string folder = Path.Combine(Path.GetTempPath(), "spec-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    /// <summary>
    /// Takes a single CFG folder and a single PGV folder.
    /// </summary>
    private ISessionBasedEssentialsService Build(string cfgFolder, string pgvFolder) =>
        new SessionBasedInMemoryEssentialsService(new EssentialServiceFactory(new TestLogger(), [cfgFolder], [pgvFolder]));

    [Fact]
    public void ProcessCfg_loads_the_cfg_and_its_pgv_into_parameter_calc_infos_and_lookups()
    {
        StarTestFiles.Write(folder);
        var service = Build(folder, folder);
        CfgResultInfo? result = null;
        service.CfgProcessed += (_, e) => result = e.CfgResultInfo;

        service.ProcessCfg(Session, StarTestFiles.ConfigId);

        Assert.NotNull(result);
        Assert.Equal(StarTestFiles.ConfigId, result.Id);
        var pgv = Assert.Single(result.AssociatedPgvs);
        Assert.Equal((StarTestFiles.AppId, StarTestFiles.ProgramId), (pgv.AppId, pgv.VersionId));

        // One controller entry holding one parameter, hence the nested Single.
        var measured = Assert.Single(Assert.Single(service.ProvideRowInfo(Session, StarTestFiles.ControllerId)).Value);
        // The identifier is the parameter name and the application name, joined by a colon.
        Assert.Equal($"{StarTestFiles.MeasuredParameter}:{StarTestFiles.AppName}", measured.Identifier);
        Assert.Equal((StarTestFiles.MeasuredAddress, StarTestFiles.ControllerId), (measured.Address, measured.ControllerId));
        Assert.Equal((StarTestFiles.AppId, StarTestFiles.ProgramId), (measured.AppId, measured.VersionId));
        var conversion = Assert.IsType<RationalConversionInfo>(measured.Conversion);
        Assert.Equal((StarTestFiles.ConversionName, StarTestFiles.Units), (conversion.Name, conversion.Units));
        Assert.True(measured.IncludesRowData);
        Assert.False(measured.IncludesSynchroData);
        Assert.Empty(measured.Frequencies);
        // Periodic info must return the same instance as the row info, looked up by its table id.
        Assert.Same(measured, Assert.Single(service.ProvidePeriodicInfo(Session, measured.TableId!.Value)));

        var virtualParameter = Assert.Single(result.VirtualParameterInfo).Value;
        Assert.Equal((StarTestFiles.VirtualParameter, "VIRT"), (virtualParameter.Identifier, virtualParameter.AppName));
        Assert.True(virtualParameter.IncludesRowData);
        Assert.False(virtualParameter.IncludesSynchroData);
        Assert.Contains("vCarSpeed * 2", virtualParameter.Function);
        Assert.Contains("\"Type\":\"Rational\"", virtualParameter.Function);
        // The keys are sorted before comparing, so their order is not part of what is checked.
        Assert.Equal(["CANP", StarTestFiles.AppName, "VIRT"], result.GroupCalcInfo.Keys.Order());

        // The row covers 0x100 bytes from address 0. Address 0x100 is the first one past it, and
        // there the answer is BigEndian.
        Assert.Equal(ByteOrder.LittleEndian, service.ProviderByteOrder(Session, StarTestFiles.ControllerId, 0, 0x100));
        Assert.Equal(ByteOrder.BigEndian, service.ProviderByteOrder(Session, StarTestFiles.ControllerId, 0, 0x101));
        Assert.Null(service.ProvideEventDescriptionInfo(Session, 1));
        // Results are kept per session; an unknown session gets an empty result, not an exception.
        Assert.Empty(service.ProvideRowInfo("other-session", StarTestFiles.ControllerId));
    }

    [Fact]
    public void A_missing_cfg_raises_CfgProcessingFailed()
    {
        Directory.CreateDirectory(folder);
        var service = Build(folder, folder);
        SessionCfgProcessingFailedEventArgs? failed = null;
        service.CfgProcessingFailed += (_, e) => failed = e;

        // The failure event must be raised and the exception still thrown.
        Assert.Throws<BusinessException>(() => service.ProcessCfg(Session, StarTestFiles.ConfigId));

        Assert.NotNull(failed);
        Assert.Equal((Session, StarTestFiles.ConfigId), (failed.SessionKey, failed.ConfigId));
    }

    [Fact]
    public void A_missing_pgv_raises_PgvProcessingFailed_and_the_cfg_still_loads()
    {
        var (cfgPath, _) = StarTestFiles.Write(folder);
        var pgvFolder = Path.Combine(folder, "empty");
        Directory.CreateDirectory(pgvFolder);
        var service = Build(Path.GetDirectoryName(cfgPath)!, pgvFolder);
        var failures = new List<SessionPgvProcessingFailedEventArgs>();
        CfgResultInfo? result = null;
        service.PgvProcessingFailed += (_, e) => failures.Add(e);
        service.CfgProcessed += (_, e) => result = e.CfgResultInfo;

        service.ProcessCfg(Session, StarTestFiles.ConfigId);

        var failure = Assert.Single(failures);
        // PgvId carries the program id widened to uint.
        Assert.Equal((Session, (uint)StarTestFiles.ProgramId), (failure.SessionKey, failure.PgvId));
        Assert.NotNull(result);
        // The CFG is still reported, but with no PGV associated and therefore no row info.
        Assert.Empty(result.AssociatedPgvs);
        Assert.Empty(service.ProvideRowInfo(Session, StarTestFiles.ControllerId));
    }

    [Fact]
    public void A_corrupt_pgv_named_for_the_version_does_not_hide_the_valid_one()
    {
        var cfgFolder = Path.Combine(folder, "cfg");
        var pgvFolder = Path.Combine(folder, "pgv");
        Directory.CreateDirectory(cfgFolder);
        File.WriteAllBytes(Path.Combine(cfgFolder, StarTestFiles.CfgFileName), StarTestFiles.CfgBytes());
        // The valid CFG and PGV go into the "sub" subfolder of the PGV folder.
        StarTestFiles.Write(Path.Combine(pgvFolder, "sub"));
        // Files of the folder are listed before those of its subfolders, so this one is read first.
        File.WriteAllBytes(Path.Combine(pgvFolder, StarTestFiles.PgvFileName), [1, 2, 3, 4]);
        var service = Build(cfgFolder, pgvFolder);
        CfgResultInfo? result = null;
        var loaded = new List<SessionPgvProcessedEventArgs>();
        service.CfgProcessed += (_, e) => result = e.CfgResultInfo;
        service.PgvProcessed += (_, e) => loaded.Add(e);

        service.ProcessCfg(Session, StarTestFiles.ConfigId);
        Assert.NotNull(result);
        Assert.Single(result.AssociatedPgvs);

        // The corrupt file stays among the cached paths; a later lookup must pass over it too.
        service.ProcessPgv("session-2", new PgvFindingOption(StarTestFiles.AppId, StarTestFiles.AppName, StarTestFiles.ProgramId, 1, false, [], ""), CancellationToken.None);
        Assert.Single(loaded);
    }
}
