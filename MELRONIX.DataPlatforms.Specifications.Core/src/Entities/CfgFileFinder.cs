/*
 * Finds the full path of a configuration file named by an id written as eight uppercase hex digits
 * plus ".cfg". It tries three sources in order: a cache of upper-cased file names to paths, the
 * directory where a file was last found, and then a depth-first walk of each configured root.
 * Every .cfg file seen during a walk is cached, even when it does not match, so later lookups for
 * other ids can be answered from the cache. The cache and the last-found directory persist across
 * calls, and an empty string means the file was not found.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities;

public class CfgFileFinder : ICfgFileFinder
{
    private const string ConfigExt = ".cfg";
    /// <summary>
    /// Keyed by upper-cased file name and holding the full path as seen on disk; lookups upper-case
    /// the name too, so matching ignores case.
    /// </summary>
    private readonly ConcurrentDictionary<string, string> configCache = new();
    private readonly IReadOnlyList<string> cfgDirectoryPaths;
    private readonly ILogger logger;

    /// <summary>
    /// Stays empty until a folder walk finds a file and it has a directory name.
    /// </summary>
    private string lastConfig = string.Empty;

    public CfgFileFinder(ILogger logger,
                         IReadOnlyList<string> cfgDirectoryPaths)
    {
        this.logger = logger;
        this.cfgDirectoryPaths = cfgDirectoryPaths;
    }

    public string Find(uint id)
    {
        // Pads to eight uppercase hex digits, e.g. id 0x1A2B looks for "00001A2B.cfg".
        return Find($"{id:X8}");
    }

    internal string CheckLastPath(string fileName)
    {
        var configFilePath = string.Empty;
        // No file has been found by a walk yet, so there is no directory to try.
        if (string.IsNullOrEmpty(lastConfig))
        {
            return configFilePath;
        }

        var filePath = Path.Combine(lastConfig, fileName);
        if (File.Exists(filePath))
        {
            // A hit here is cached so the next lookup for the same name is answered before this
            // step.
            configFilePath = ValidateAndAddCache(filePath);
        }

        return configFilePath;
    }

    internal void AddCache(string filePath)
    {
        var fileName = Path.GetFileName(filePath).ToUpper();
        // TryAdd keeps the first path seen, so when two folders hold the same name the one found
        // first stays in the cache.
        configCache.TryAdd(fileName, filePath);
    }

    internal string CheckFolders(string fileName)
    {
        var configFilePath = string.Empty;
        // Roots are tried in list order, and the loop stops at the first root that yields a path.
        foreach (var directoryPath in cfgDirectoryPaths)
        {
            logger.Info("Searching For: '" + fileName + "' in " + directoryPath);
            configFilePath = SearchFolder(fileName, directoryPath);
            if (string.IsNullOrEmpty(configFilePath))
            {
                continue;
            }

            var directory = Path.GetDirectoryName(configFilePath);
            // The found path is still returned, but lastConfig is left unchanged.
            if (string.IsNullOrEmpty(directory))
            {
                break;
            }

            lastConfig = directory;
            break;
        }

        return configFilePath;
    }

    internal string SearchFolder(string fileName, string folder)
    {
        try
        {
            var filePath = Path.Combine(folder, fileName);

            // Only this folder's own .cfg files are listed here; subfolders are covered by the
            // recursion below, after all files at this level.
            var files = Directory.GetFiles(folder, "*.cfg");

            foreach (var file in files)
            {
                // Each file is cached whether or not it matches, filling the cache for later ids.
                AddCache(file);
                // Compared case-insensitively by full path; the name as found on disk is the one
                // returned, so a case-sensitive file system finds it too.
                if (string.Equals(Path.GetFullPath(filePath), Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase) && ValidateFile(file))
                {
                    return file;
                }
            }

            var directories = Directory.GetDirectories(folder);

            foreach (var directory in directories)
            {
                filePath = SearchFolder(fileName, directory);
                if (!string.IsNullOrEmpty(filePath))
                {
                    return filePath;
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }

        // Reached when nothing in this folder or below it matched, or when an exception stopped
        // the walk of this folder and its remaining subfolders.
        return string.Empty;
    }

    private string Find(string id)
    {
        var stopwatch = Stopwatch.StartNew();
        var fileName = id + ConfigExt;

        // Tried first because it needs no directory listing.
        var configFilePath = CheckCache(fileName);

        if (string.IsNullOrEmpty(configFilePath))
        {
            configFilePath = CheckLastPath(fileName);
        }

        if (string.IsNullOrEmpty(configFilePath))
        {
            configFilePath = CheckFolders(fileName);
        }

        // The logged count is the cache size, which shows how many files earlier walks have
        // indexed.
        var size = configCache.Count;
        if (string.IsNullOrEmpty(configFilePath))
        {
            logger.Info($"File not Found: ({size}) - {stopwatch.ElapsedMilliseconds}ms");

            return configFilePath;
        }


        logger.Info($"File Found: '{configFilePath}' ({size}) - {stopwatch.ElapsedMilliseconds}ms");

        return configFilePath;
    }

    private string CheckCache(string fileName)
    {
        // A cached path whose file no longer exists counts as a miss, so the slower steps run; the
        // entry itself stays in the cache.
        if (!configCache.TryGetValue(fileName.ToUpper(), out var filePath) || !ValidateFile(filePath))
        {
            return string.Empty;
        }

        return filePath;
    }

    private static bool ValidateFile(string file)
    {
        // Only checks that the file exists; the content is not inspected.
        return File.Exists(file);
    }

    private string ValidateAndAddCache(string file)
    {
        if (!ValidateFile(file))
        {
            return string.Empty;
        }

        AddCache(file);

        return file;
    }
}
