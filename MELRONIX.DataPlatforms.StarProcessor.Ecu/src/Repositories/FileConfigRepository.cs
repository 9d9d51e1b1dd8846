/*
 * Locates and loads CFG files by numeric config id. The base class reports each detected *.cfg
 * file through OnFileDetected, which parses a hex id from the file name and records the path under
 * that id. It also records the file's directory in a set. GetConfig first tries the scanned paths
 * for the id. When none are recorded, it probes recently successful directories and then every
 * known directory for a file named after the id, polling while the base class reports a pending
 * folder scan. A candidate is used only if it deserialises and its content carries the requested
 * id, and each search's duration and outcome are recorded as a metric.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.StarProcessor.Core.Factories;
using MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.PromMetrics;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;

public class FileConfigRepository : FileRepositoryBase, IFileConfigRepository
{
   private const string CfgSearchPattern = "*.cfg";
   /// <summary>
   /// Finds the first run of one to eight uppercase hex digits anywhere in the upper-cased file
   /// stem, so '00a1b2c3.cfg' yields '00A1B2C3', which parses to id 0xA1B2C3.
   /// </summary>
   private static readonly Regex ConfigNameRegex = new("([0-9ABCDEF]{1,8})", RegexOptions.Compiled);

   /// <summary>
   /// Maps each config id to every path the scan has reported for it; each list is locked on itself
   /// whenever it is read or written.
   /// </summary>
   private readonly ConcurrentDictionary<long, List<string>> configIdToLocationCache = new();
   /// <summary>
   /// Parent directories of recently loaded CFGs, oldest first and capped at ten entries;
   /// duplicates may sit here and are removed when read.
   /// </summary>
   private readonly BlockingCollection<string> pathPredictionCache = new(new ConcurrentQueue<string>(), boundedCapacity: 10);
   /// <summary>
   /// Used as a set of every directory holding a detected CFG; the byte value is ignored.
   /// </summary>
   private readonly ConcurrentDictionary<string, byte> foundConfigDirectories = new();

   private readonly IConfigSerialiser configSerialiser;
   private readonly ILogger logger;
   private IRepositoryMetrics metrics;
   private readonly IFileSystemService fileSystemService;

   public FileConfigRepository(ILogger logger, IRepositoryMetrics metrics,
      ISerialiserFactory serialiserFactory, IFileSystemService fileSystemService)
      : base(fileSystemService, logger, metrics, filePattern: CfgSearchPattern)
   {
      if (serialiserFactory is null)
      {
         throw new ArgumentNullException(nameof(serialiserFactory));
      }

      configSerialiser = serialiserFactory.CreateConfigSerialiser();

      if (configSerialiser is null)
      {
         throw new ArgumentException($"Failed to create {nameof(IConfigSerialiser)} using provided {nameof(ISerialiserFactory)}");
      }

      this.logger = logger;
      this.metrics = metrics;
      this.fileSystemService = fileSystemService;
   }

   /// <summary>
   /// Api Method for fetching a Config File from potential source paths.
   /// </summary>
   public Config? GetConfig(long configId)
   {
      var sw = Stopwatch.StartNew();
      var onlyUnusableCfgFound = false;
      // The true flag lets the first pass try path prediction before waiting on any scan.
      var config = GetConfig(configId, true, ref onlyUnusableCfgFound);

      if (config is not null)
      {
         metrics.RecordCfgSearch(sw.ElapsedMilliseconds, MetricSearchOutcome.Ok);
         return config;
      }

      // Unusable means at least one candidate file existed but none deserialised or matched the id;
      // Missing means no candidate file was found at all.
      metrics.RecordCfgSearch(sw.ElapsedMilliseconds,
         onlyUnusableCfgFound ? MetricSearchOutcome.Unusable : MetricSearchOutcome.Missing);
      return config;
   }

   public override void EnableMetrics(IRepositoryMetrics metrics)
   {
      // Keeps the local field in step with the base class so search metrics go to the newly
      // supplied sink.
      base.EnableMetrics(metrics);
      this.metrics = metrics;
   }

   /// <summary>
   /// Sets the root folders for CFG file search.
   /// </summary>
   public void SetConfigDirectoryRoots(IEnumerable<string> paths)
   {
      AddFolders(paths);
   }

   protected override void OnFileDetected(string filePath)
   {
      var fileName = Path.GetFileName(filePath);
      // Keeps only the text before the first dot, upper-cased, so 'a1b2.x.cfg' becomes 'A1B2'.
      fileName = fileName.Split('.')[0].ToUpperInvariant();

      var match = ConfigNameRegex.Match(fileName);

      if (!match.Success)
      {
         return;
      }

      var configIdHex = match.Groups[1].Value;

      // Any one to eight hex digits fit in a long without a sign change, e.g. 'FFFFFFFF' becomes
      // 4294967295.
      if (!long.TryParse(configIdHex, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out var configId))
      {
         return;
      }

      foundConfigDirectories.TryAdd(Path.GetDirectoryName(filePath)!, 0);

      var locations = new List<string>();
      // TryAdd followed by the indexer yields whichever list is stored when two threads detect the
      // same id at once, so the path lands in the list the dictionary keeps.
      if (!configIdToLocationCache.TryAdd(configId, locations))
      {
         locations = configIdToLocationCache[configId];
      }

      lock (locations)
      {
         // Paths are compared case-insensitively, so one file reported twice with different casing
         // is recorded once.
         if (locations.Any(x => x.Equals(filePath, StringComparison.InvariantCultureIgnoreCase)))
         {
            return;
         }
         locations.Add(filePath);
      }
   }

   /// <summary>
   /// When the id has no scanned paths, tries prediction, then sleeps 100 ms and recurses with
   /// prediction off while a folder scan is pending, so each poll only rechecks the scan results.
   /// Once the scan is no longer pending, one last prediction pass runs before returning null. The
   /// flag is reset on every call, so it reflects only the final pass.
   /// </summary>
   private Config? GetConfig(long configId, bool allowPrediction, ref bool onlyUnusableCfgFound)
   {
      onlyUnusableCfgFound = false;

      if (!configIdToLocationCache.TryGetValue(configId, out var cachedLocations))
      {
         if (allowPrediction)
         {
            if (TryGetConfigByPathPrediction(configId, out var predictedConfig, ref onlyUnusableCfgFound))
            {
               return predictedConfig;
            }
         }

         if (FolderScanPending)
         {
            Thread.Sleep(100);
            return GetConfig(configId, false, ref onlyUnusableCfgFound);
         }

         if (TryGetConfigByPathPrediction(configId, out var lastChanceConfig, ref onlyUnusableCfgFound))
         {
            return lastChanceConfig;
         }

         return null;
      }

      // Iterates a copy taken under the list's lock, as OnFileDetected may still be adding to it.
      lock (cachedLocations)
      {
         cachedLocations = cachedLocations.ToList();
      }

      foreach (var cacheLocation in cachedLocations)
      {
         logger.Debug($"CFG {configId:X8} found at '{cacheLocation}' (scanned)");
      }

      // The first file that validates wins and its directory is remembered for later predictions;
      // each failed candidate marks the search as having found something unusable.
      foreach (var configPath in cachedLocations)
      {
         if (!TryGetValidConfig(configId, configPath, out var config))
         {
            onlyUnusableCfgFound = true;
            continue;
         }

         AddToPathPrediction(configPath);

         return config;
      }

      return null;
   }

   /// <summary>
   /// When the queue is full, the oldest directory is dropped to make room; if another thread
   /// changes the queue meanwhile, either step may fail and the directory is not recorded.
   /// </summary>
   private void AddToPathPrediction(string path)
   {
      var parent = Path.GetDirectoryName(path)!;

      if (pathPredictionCache.TryAdd(parent))
      {
         return;
      }

      if (!pathPredictionCache.TryTake(out _))
      {
         return;
      }

      pathPredictionCache.TryAdd(parent);
   }

   private bool TryGetConfigByPathPrediction(long configId, out Config? config, ref bool onlyUnusableCfgFound)
   {
      // Look at co-located CFGs since PGVs are often next to the correct CFG file
      if (TryGetConfigByOtherRecentConfigs(configId, out config, ref onlyUnusableCfgFound))
      {
         return true;
      }
      
      return TryGetConfigByAllKnownConfigPaths(configId, out config, ref onlyUnusableCfgFound);
   }

   private bool TryGetConfigByOtherRecentConfigs(long configId, out Config? config, ref bool onlyUnusableCfgFound)
   {
      string[] paths;
      while (true)
      {
         // Retried until a snapshot of the queue is taken without throwing; Distinct drops
         // repeated directories and keeps first-seen order.
         try
         {
            paths = pathPredictionCache.Distinct().ToArray();
         }
         catch (Exception)
         {
            continue;
         }

         break;
      }

      return TryGetConfigByPaths(configId, paths, out config, ref onlyUnusableCfgFound);
   }

   private bool TryGetConfigByAllKnownConfigPaths(long configId, out Config? config, ref bool onlyUnusableCfgFound)
   {
      // Probes every directory where a CFG was ever detected, in the dictionary's unspecified
      // order.
      var paths = foundConfigDirectories.Keys;
      return TryGetConfigByPaths(configId, paths, out config, ref onlyUnusableCfgFound);
   }

   private bool TryGetConfigByPaths(long configId, ICollection<string> paths, out Config? config, ref bool onlyUnusableCfgFound)
   {
      config = null;
      if (paths.Count == 0)
      {
         return false;
      }

      // Predicted files are named by the id as eight lowercase hex digits, so id 0xA1B2C3 looks
      // for '00a1b2c3.cfg' in each directory.
      var fileName = $"{configId:x8}.cfg";

      foreach (var candidatePath in paths)
      {
         var combinedPath = Path.Combine(candidatePath, fileName);
         if (!fileSystemService.FileExists(combinedPath))
         {
            continue;
         }

         logger.Debug($"CFG {configId:X8} found at '{combinedPath}' (predicted)");

         if (!TryGetValidConfig(configId, combinedPath, out var validConfig))
         {
            onlyUnusableCfgFound = true;
            continue;
         }

         config = validConfig;
         return true;
      }

      return false;
   }

   private bool TryGetValidConfig(long configId, string configPath, out Config? config)
   {
      config = null;
      var fileName = Path.GetFileName(configPath);
      fileName = fileName.Split('.')[0].ToUpperInvariant();

      var sw = Stopwatch.StartNew();
      Config deserialisedConfig;
      try
      {
         // The serialiser gets the upper-cased file stem with the raw bytes; any exception counts
         // as an unusable file rather than ending the search.
         deserialisedConfig = configSerialiser.Deserialise(GetFileBytes(configPath), fileName);
      }
      catch (Exception e)
      {
         logger.Error($"Found CFG {configId:X8} using configId {configId} at '{configPath}', but failed to deserialise it.\n{e}");
         return false;
      }

      sw.Stop();

      // A file whose name matched is still rejected when its contents carry a different id.
      if ((long)deserialisedConfig.ConfigId != configId)
      {
         logger.Warning($"Found CFG {configId:X8} using configId {configId} at '{configPath}', but content points to configId {deserialisedConfig.ConfigId}. Not using it.");
         return false;
      }

      // Only a file that passed both checks reaches CopyLocal from the base class.
      CopyLocal(configPath);

      logger.Debug($"CFG {configId:X} deserialised in {sw.Elapsed.TotalMilliseconds}ms");
      logger.Info($"CFG {configId:X8} loaded from '{configPath}'");

      config = deserialisedConfig;
      return true;
   }
}
