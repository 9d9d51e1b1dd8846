using System.Collections.Generic;
using System.Collections.Immutable;

using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;
/// <summary>
/// Read access to program-version files and their indices. The fully qualified ids use the
/// program-id-high, app-id-low packing from ConfigExtensions, so the "4 LSB" and "2 MSB" in the
/// remark below mean the two low bytes and the two high bytes.
/// </summary>
public interface IPgvRepository
{
    /// <summary>
    /// Attempts to fetch a single PGV from the repository's in-memory cache.
    /// Useful when a PGV index is available, or a full-qualified file name of a PGV is available.
    /// </summary>
    /// <param name="programVersionPath">A program version path (aka PGV path) is the name, excluding the parent folder and default file extension, of a PGV file.</param>
    Pgv GetPgv(string programVersionPath);

    /// <summary>
    /// Attempts to fetch PGVs from the repository's in-memory cache.
    /// Useful when multiple PGVs are known.
    /// If no arguments are provided, all repositories are returned.
    /// </summary>
    /// <param name="fullyQualifiedIds">Optional. A collection of 32-bit unsigned fully qualified application ids, where the 4 LSB are an app ID and the 2 MSB are a program ID. If not provided all repositories are returned.</param>
    IReadOnlyCollection<Pgv> GetPgvs(IReadOnlyCollection<uint> fullyQualifiedIds);

    /// <summary>
    /// Gets an optionally filtered set of indices to individual PGV entries in the file system. Can filter by file name, fully qualified app id, app id, or program id.
    /// If called with a single fully qualified app ID as inputs then will return a dictionary with one PGV indexed by the fully qualified app Id.
    /// If no arguments provided, all PGVs will be returned.
    /// </summary>
    IReadOnlyDictionary<uint, IReadOnlyCollection<string>> GetPgvIndex(IReadOnlyCollection<uint> fullyQualifiedIds);

    /// <summary>
    /// Gets the ID of the most recently changed PGV as a fully qualified app ID.
    /// </summary>
    uint GetLastModifiedFullyQualifiedAppId();

    /// <summary> Clears cached PGV for program code cache </summary>
    void ClearCachedPgv(uint fullyQualifiedAppId);

    /// <summary>
    /// Gets a configuration entry associated with an application name.
    /// From the application name, we can indirectly obtain a configuration and its version.
    /// </summary>
    /// <param name="applicationName">The application name i.e. config mapping name.</param>
    string GetConfiguration(string applicationName);

    /// <summary>
    /// Gets a set of fully qualified application IDs that are associated with a job set.
    /// </summary>
    /// <param name="jobSetName">A job set name.</param>
    IReadOnlyCollection<uint> GetJobSetApplications(string jobSetName);

    /// <summary>
    /// Gets a set of fully qualified application IDs that are associated with at least 1 of the configurations in an ARCP file.
    /// </summary>
    /// <param name="arcpId">An machinery system identifier i.e. an ARCP file name.</param>
    IReadOnlyCollection<uint> GetMachinerySystemApplications(string arcpId);

    /// <summary>
    /// Tries to get the index of an ARCP file in the file system.
    /// </summary>
    /// <param name="arcpId">Pass a full file name e.g. 1804_14084.arcp to search filesystem.</param>
    string GetArcpPath(string arcpId);

    /// <summary>
    /// Tries to get the name of a configuration (such as an ARCP pathway name) from the cfg file.
    /// </summary>
    /// <param name="arcpConfigId">An ARCP configuration identifier.</param>
    string GetArcpConfigurationName(string arcpConfigId);

    (bool Connected, string RootPath) GetRepositoryStatus();

}
