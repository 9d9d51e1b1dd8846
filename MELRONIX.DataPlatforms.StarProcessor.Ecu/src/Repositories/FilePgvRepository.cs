/*
 * Locates and loads PGV files by program id and app id. The base class reports each detected *.pgv
 * file through OnFileDetected, which parses a hex program id from the start of the file name. It
 * records the path under that id and also stores a normalised parent directory. GetPgv tries
 * recorded paths first, placing those that end with an optional path hint ahead of the rest, and
 * falls back to prediction over recent and known directories, polling while a folder scan is
 * pending. A file is used only if a first deserialisation pass shows the requested program and app
 * ids and a second pass also succeeds.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.StarProcessor.Core.Factories;
using MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.PromMetrics;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;

public partial class FilePgvRepository : FileRepositoryBase, IFilePgvRepository
{
   private const string PgvSearchPattern = "*.pgv";
   /// <summary>
   /// The optional group is tried only at the start of the stem: '12AB' gives 0x12AB, '12ABCD'
   /// gives 0x12AB, and 'X12AB' captures nothing, which TryParse then rejects.
   /// </summary>
   private static readonly Regex ProgramNameRegex = new("([0-9ABCDEF]{1,4})?", RegexOptions.Compiled);

   private readonly ILogger logger;
   private IRepositoryMetrics metrics;
   private readonly IFileSystemService fileSystemService;
   /// <summary>
   /// Maps each program id to every path the scan has reported for it; each list is locked on
   /// itself whenever it is read or written.
   /// </summary>
   private readonly ConcurrentDictionary<ushort, List<string>> programIdToLocationCache = new();
   /// <summary>
   /// Normalised parent directories of recently loaded PGVs, oldest first and capped at forty
   /// entries.
   /// </summary>
   private readonly BlockingCollection<string> pathPredictionCache = new(new ConcurrentQueue<string>(), boundedCapacity: 40);
   /// <summary>
   /// Used as a set of normalised directories holding a detected PGV; the byte value is ignored.
   /// </summary>
   private readonly ConcurrentDictionary<string, byte> foundPgvDirectories = new();

   private readonly IPgvSerialiser pgvSerialiser;

   public FilePgvRepository(ILogger logger, IRepositoryMetrics metrics,
      ISerialiserFactory serialiserFactory, IFileSystemService fileSystemService)
      : base(fileSystemService, logger, metrics, filePattern: PgvSearchPattern)
   {
      if (serialiserFactory is null)
      {
         throw new ArgumentNullException(nameof(serialiserFactory));
      }

      pgvSerialiser = serialiserFactory.CreatePgvSerialiser();

      if (pgvSerialiser is null)
      {
         throw new ArgumentException($"Failed to create {nameof(IPgvSerialiser)} using provided {nameof(ISerialiserFactory)}");
      }

      this.logger = logger;
      this.metrics = metrics;
      this.fileSystemService = fileSystemService;
   }

   public override void EnableMetrics(IRepositoryMetrics metrics)
   {
      base.EnableMetrics(metrics);
      this.metrics = metrics;
   }

   /// <summary>
   /// Sets the root folders for PGV file search.
   /// </summary>
   public void SetPgvDirectoryRoots(IEnumerable<string> paths)
   {
      AddFolders(paths);
   }

   public Pgv? GetPgv(ushort programId, ushort appId, string? pathHint = null)
   {
      var sw = Stopwatch.StartNew();

      var onlyUnusablePgvFound = false;
      // A fresh empty skip list is shared by every recursive poll of this one search.
      var pgv = GetPgv(programId, appId, pathHint, [], true, ref onlyUnusablePgvFound);

      if (pgv is not null)
      {
         metrics.RecordPgvSearch(sw.ElapsedMilliseconds, MetricSearchOutcome.Ok);
         return pgv;
      }

      metrics.RecordPgvSearch(sw.ElapsedMilliseconds,
         onlyUnusablePgvFound ? MetricSearchOutcome.Unusable : MetricSearchOutcome.Missing);
      return pgv;
   }

   protected override void OnFileDetected(string filePath)
   {
      var fileName = Path.GetFileName(filePath);
      // Keeps only the text before the first dot, upper-cased, so '12ab.pgv' becomes '12AB'.
      fileName = fileName.Split('.')[0].ToUpperInvariant();

      var match = ProgramNameRegex.Match(fileName);

      if (!match.Success)
      {
         return;
      }

      var programIdHex = match.Groups[1].Value;

      // Four hex digits always fit in a ushort, e.g. 'FFFF' is 65535; an empty capture fails here
      // and the file is ignored.
      if (!ushort.TryParse(programIdHex, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out var programId))
      {
         return;
      }

      // The directory recorded is normalised by GetPgvParentDirName rather than being the file's
      // own folder.
      foundPgvDirectories.TryAdd(GetPgvParentDirName(filePath, programId), 0);

      var locations = new List<string>();
      // TryAdd followed by the indexer yields whichever list is stored when two threads detect the
      // same id at once.
      if (!programIdToLocationCache.TryAdd(programId, locations))
      {
         locations = programIdToLocationCache[programId];
      }

      lock (locations)
      {
         if (locations.Any(x => x.Equals(filePath, StringComparison.InvariantCultureIgnoreCase)))
         {
            return;
         }

         locations.Add(filePath);
      }
   }

   /// <summary>
   /// Unlike the CFG lookup, the flag is never reset here, so a failed candidate in any pass keeps
   /// the outcome Unusable. pathsToSkip gathers every location already tried, so each poll only
   /// tries files the scan has added since.
   /// </summary>
   private Pgv? GetPgv(ushort programId, ushort appId, string? pathHint,
      List<string> pathsToSkip, bool allowPrediction, ref bool onlyUnusablePgvFound)
   {
      // Read once so every decision in this pass uses the same scan state, even if the scan ends
      // midway.
      var folderScanPending = FolderScanPending;
      if (!programIdToLocationCache.TryGetValue(programId, out var cachedLocations))
      {
         if (allowPrediction)
         {
            if (TryGetPgvByPathPrediction(programId, appId, pathHint, out var predictedPgv, ref onlyUnusablePgvFound))
            {
               return predictedPgv;
            }
         }

         if (folderScanPending)
         {
            Thread.Sleep(100);
            return GetPgv(programId, appId, pathHint, pathsToSkip, false, ref onlyUnusablePgvFound);
         }

         if (TryGetPgvByPathPrediction(programId, appId, pathHint, out var lastChancePgv, ref onlyUnusablePgvFound))
         {
            return lastChancePgv;
         }

         return null;
      }

      string[] availableCachedLocations;
      lock (cachedLocations)
      {
         // Except also removes duplicates, comparing paths with default case-sensitive string
         // equality.
         availableCachedLocations = cachedLocations.Except(pathsToSkip).ToArray();
      }

      // Nothing new to try: poll again while the scan runs, otherwise give up.
      if (!availableCachedLocations.Any())
      {
         if (folderScanPending)
         {
            Thread.Sleep(100);
            return GetPgv(programId, appId, pathHint, pathsToSkip, false, ref onlyUnusablePgvFound);
         }

         return null;
      }

      // Recorded before validation, so a file that fails is not retried by later polls.
      pathsToSkip.AddRange(availableCachedLocations);
      foreach (var cacheLocation in availableCachedLocations)
      {
         logger.Debug($"PGV {programId:X4} found at '{cacheLocation}' (scanned)");
      }

      if (!string.IsNullOrWhiteSpace(pathHint))
      {
         // With a hint such as 'run7\12AB.pgv', paths ending in that text come first; Union keeps
         // that order and appends the rest, each once.
         availableCachedLocations = availableCachedLocations.Where(x => x.EndsWith(pathHint))
            .Union(availableCachedLocations.Where(x => !x.EndsWith(pathHint))).ToArray();
      }

      foreach (var pgvPath in availableCachedLocations)
      {
         if (!TryGetValidPgv(programId, appId, pgvPath, out var pgv))
         {
            onlyUnusablePgvFound = true;
            continue;
         }

         AddToPathPrediction(pgvPath, programId);

         return pgv;
      }

      // Every new file failed, so keep polling while the scan may still report more.
      if (folderScanPending)
      {
         Thread.Sleep(100);
         return GetPgv(programId, appId, pathHint, pathsToSkip, false, ref onlyUnusablePgvFound);
      }

      return null;
   }

   private void AddToPathPrediction(string path, ushort programId)
   {
      // Stores the normalised parent; when the queue is full the oldest entry is dropped first,
      // and a race on either step leaves the directory unrecorded.
      var parent = GetPgvParentDirName(path, programId);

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

   private bool TryGetPgvByPathPrediction(ushort programId, ushort appId, string? pathHint, out Pgv? pgv, ref bool onlyUnusablePgvFound)
   {
      if (TryGetPgvByOtherRecentPgvs(programId, appId, pathHint, out pgv, ref onlyUnusablePgvFound))
      {
         return true;
      }

      return TryGetPgvByAllKnownPgvPaths(programId, appId, pathHint, out pgv, ref onlyUnusablePgvFound);
   }

   private bool TryGetPgvByOtherRecentPgvs(ushort programId, ushort appId, string? pathHint, out Pgv? pgv, ref bool onlyUnusablePgvFound)
   {
      string[] paths;
      while (true)
      {
         try
         {
            // Retried until a snapshot of the queue is taken without throwing; Distinct keeps
            // first-seen order.
            paths = pathPredictionCache.Distinct().ToArray();
         }
         catch (Exception)
         {
            continue;
         }

         break;
      }

      return TryGetPgvByPaths(programId, appId, pathHint, paths, out pgv, ref onlyUnusablePgvFound);
   }

   private bool TryGetPgvByAllKnownPgvPaths(ushort programId, ushort appId, string? pathHint, out Pgv? pgv, ref bool onlyUnusablePgvFound)
   {
      var paths = foundPgvDirectories.Keys;
      return TryGetPgvByPaths(programId, appId, pathHint, paths, out pgv, ref onlyUnusablePgvFound);
   }

   private bool TryGetValidPgv(ushort programId, ushort appId, string pgvPath, out Pgv? pgv)
   {
      pgv = null;
      var fileName = Path.GetFileName(pgvPath);
      fileName = fileName.Split('.')[0].ToUpperInvariant();

      Pgv deserialisedPgv;
      try
      {
         // The first pass uses the true flag, and its result serves only the program and app id
         // checks below.
         deserialisedPgv = pgvSerialiser.Deserialise(GetFileBytes(pgvPath), fileName, true);
      }
      catch (Exception)
      {
         logger.Error($"Found PGV {programId:X4} at '{pgvPath}', but failed to deserialise it.");
         return false;
      }

      var pgvProgramId = deserialisedPgv.GetProgramId();
      if (pgvProgramId != programId)
      {
         logger.Warning($"Found PGV {programId:X4} at '{pgvPath}', but content points to programId {pgvProgramId:X4}. Not using it.");
         return false;
      }

      var pgvAppId = deserialisedPgv.GetAppId();
      if (appId != deserialisedPgv.GetAppId())
      {
         logger.Warning($"Found PGV {programId:X4} describing app {pgvAppId:X4} at '{pgvPath}', but looking for {appId:X4}. Not using it.");
         return false;
      }

      // Runs before the second pass, so a file that then fails to deserialise has still been
      // passed to CopyLocal.
      CopyLocal(pgvPath);

      var sw = Stopwatch.StartNew();
      // Reads the file a second time and deserialises it in full. This can still throw, and like
      // the first pass a failure marks the file as unusable.
      try
      {
         deserialisedPgv = pgvSerialiser.Deserialise(GetFileBytes(pgvPath), fileName, false);
      }
      catch (Exception)
      {
         logger.Error($"Found PGV {programId:X4} at '{pgvPath}', but failed to deserialise it.");
         return false;
      }
      sw.Stop();

      logger.Debug($"PGV {programId:X4} deserialised in {sw.Elapsed.TotalMilliseconds}ms");
      logger.Info($"PGV {programId:X4} loaded from '{pgvPath}'");

      pgv = deserialisedPgv;
      return true;
   }

   /// <summary>
   /// Steps out of a folder ending in '.pgv', then strips a trailing four-digit program id in
   /// either case: '/d/run/12AB/12AB.pgv' and '/d/run/12AB.pgv/12AB.pgv' both give '/d/run'.
   /// </summary>
   private static string GetPgvParentDirName(string pgvFilePath, ushort programId)
   {
      var parentDirectory = Path.GetDirectoryName(pgvFilePath);
      if (parentDirectory!.EndsWith(".pgv"))
      {
         parentDirectory = Path.GetDirectoryName(parentDirectory) ?? parentDirectory;
      }

      return Regex.Replace(parentDirectory, $"({programId:X4}|{programId:x4})$", string.Empty).TrimEnd(Path.DirectorySeparatorChar);
   }
}
