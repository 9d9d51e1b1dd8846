/*
 * Locates the .pgv file for a requested application and version by trying, in order, the paths
 * already cached for that version, the remembered last directory, and finally the configured
 * folders. A candidate is accepted only after its header parses and the injected validator
 * approves it. Folder scans first keep only paths containing the version as four uppercase hex
 * digits, then rescan every .pgv file. Each enumerated file is cached whether or not it validates.
 * A successful scan remembers its directory, stepping up one level when that directory is named
 * after the version. On failure, PgvFindingFailed is raised and an empty string is returned.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	internal class PgvFileFinder : IPgvFileFinder
	{
		private const string PgvExt = ".pgv";
		private readonly ILogger logger;
		private readonly IReadOnlyList<string> pgvDirectoryPaths;
		private readonly IPgvParameterInfoParser pgvParameterInfoParser;
		private readonly IPgvFindValidator pgvFindValidator;
		/// <summary>
		/// Maps a version id to each distinct path seen for it, in insertion order; entries are
		/// never removed. A deep scan files every .pgv it meets under the requested version, so a
		/// list can hold files of other versions, which is why CheckCache revalidates each one.
		/// </summary>
		private readonly ConcurrentDictionary<ushort, List<string>> pgvCache = new ConcurrentDictionary<ushort, List<string>>();
		/// <summary>
		/// Second lookup step; stays empty until a folder scan succeeds.
		/// </summary>
		private string lastPgv = string.Empty;

		public PgvFileFinder(ILogger logger, IReadOnlyList<string> pgvDirectoryPaths, IPgvParameterInfoParser pgvParameterInfoParser, IPgvFindValidator pgvFindValidator)
		{
			this.pgvParameterInfoParser = pgvParameterInfoParser;
			this.pgvFindValidator = pgvFindValidator;
			this.logger = logger;
			this.pgvDirectoryPaths = pgvDirectoryPaths;
		}

		public event EventHandler<PgvFailedProcessingEventArgs> PgvFindingFailed;

		public string Find(PgvFindingOption findingOption)
		{
			var stopWatch = System.Diagnostics.Stopwatch.StartNew();
			string pgvFilePath = CheckCache(findingOption);

			// If not found search at "LastPgv" this might be a subfolder
			if (string.IsNullOrEmpty(pgvFilePath))
			{
				pgvFilePath = CheckLastPath(findingOption);
			}

			// If not found search the directories that user provided
			if (string.IsNullOrEmpty(pgvFilePath))
			{
				pgvFilePath = CheckFolders(findingOption);
			}

			if (string.IsNullOrEmpty(pgvFilePath))
			{
				// VersionId is formatted as four uppercase hex digits, so 0x12AB yields "PGV
				// 12AB.pgv not found"; the caller still receives the empty string.
				PgvFindingFailed?.Invoke(this, new PgvFailedProcessingEventArgs(findingOption.VersionId, $"PGV {findingOption.VersionId:X4}.pgv not found"));
				return pgvFilePath;
			}

			// Counts cached versions, not cached paths.
			int count = pgvCache.Count;
			logger.Info($"File Found: '{pgvFilePath}' ({count}) - {stopWatch.ElapsedMilliseconds}ms");
			return pgvFilePath;
		}

		internal string CheckFolders(PgvFindingOption findingOption)
		{
			string pgvFilePath = string.Empty;
			foreach (string folder in this.pgvDirectoryPaths)
			{
				logger.Info($"Searching For: '{findingOption.VersionId:X4}{PgvExt}' in {folder}");

				// The filtered pass runs over every folder before any deep pass, so a name match
				// in the last folder wins over a deep match in the first.
				pgvFilePath = SearchFolder(findingOption, folder, false);
				if (!string.IsNullOrEmpty(pgvFilePath))
				{
					break;
				}
			}

			if (string.IsNullOrEmpty(pgvFilePath))
			{
				foreach (string folder in this.pgvDirectoryPaths)
				{
					logger.Info($"Deep Searching For: '{findingOption.VersionId:X4}{PgvExt}' in {folder}");

					pgvFilePath = SearchFolder(findingOption, folder, true);
					if (!string.IsNullOrEmpty(pgvFilePath))
					{
						break;
					}
				}
			}

			if (!string.IsNullOrEmpty(pgvFilePath))
			{
				// Only folder scans update lastPgv; hits from the cache or from lastPgv itself
				// leave it unchanged.
				var directoryFilePath = Path.GetDirectoryName(pgvFilePath);
				if (!string.IsNullOrEmpty(directoryFilePath))
				{
					var pgvFileName = $"{findingOption.VersionId:X4}{PgvExt}";
					this.lastPgv = SetLastPgvPath(pgvFileName, directoryFilePath);
				}
			}

			return pgvFilePath;
		}

		internal string SearchFolder(PgvFindingOption findingOption, string folder, bool deepSearch)
		{
			try
			{
				logger.Info($"Searching PGV with AppId {findingOption.AppId:X4} and Version {findingOption.VersionId:X4} in folder {folder}");

				// Both passes recurse into subdirectories; deepSearch only removes the name
				// filter. Extension matching ignores case.
				var myOpt = new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive, RecurseSubdirectories = true };
				foreach (string file in deepSearch ?

							Directory.EnumerateFiles(folder, $"*{PgvExt}", myOpt).Select(file => file) :
							Directory.EnumerateFiles(folder, $"*{PgvExt}", myOpt).Where(file => file.ToUpper().Contains($"{findingOption.VersionId:X4}")))
				{
					// Cached before validation, so rejected files still enter the cache.
					AddCache(findingOption.VersionId, file);
					if (ValidateFile(file, findingOption))
					{
						logger.Info($"Found PGV with AppId {findingOption.AppId:X4} and Version {findingOption.VersionId:X4} in folder {folder}");
						return file;
					}
				}
			}
			catch (Exception e)
			{
				// Any exception, such as a missing folder or one failing partway through the lazy
				// enumeration, is logged and treated as no match. Files already enumerated stay
				// cached.
				logger.Error($"SearchFolder {e}");
			}

			return string.Empty;
		}

		internal string CheckLastPath(PgvFindingOption findingOption)
		{
			var pgvFileName = $"{findingOption.VersionId:X4}{PgvExt}";
			string pgvPath = string.Empty;

			if (string.IsNullOrEmpty(this.lastPgv))
			{
				return pgvPath;
			}

			// Tries lastPgv/XXXX.pgv first, then lastPgv/XXXX/XXXX.pgv, the layout SetLastPgvPath
			// steps out of.
			var pgvFilePath = Path.Combine(this.lastPgv, pgvFileName);
			if (File.Exists(pgvFilePath))
			{
				pgvPath = ValidateAndAddCache(pgvFilePath, findingOption);
			}
			else
			{
				var fileName = Path.GetFileNameWithoutExtension(pgvFileName);
				pgvFilePath = Path.Combine(this.lastPgv, fileName, pgvFileName);
				// No File.Exists here because ValidateFile returns false for a missing file.
				pgvPath = ValidateAndAddCache(pgvFilePath, findingOption);
			}

			return pgvPath;
		}

		internal void AddCache(ushort versionId, string filePath)
		{
			if (!pgvCache.TryGetValue(versionId, out List<string> pgvLocations))
			{
				pgvLocations = new List<string>();
				pgvCache[versionId] = pgvLocations;
			}

			if (!pgvLocations.Contains(filePath))
			{
				pgvLocations.Add(filePath);
			}
		}

		private static string SetLastPgvPath(string fileName, string path)
		{
			var searchString = Path.GetFileNameWithoutExtension(fileName);

			// For example, a file found in "root/12AB" stores "root", while one found in "root"
			// stores "root" unchanged. The comparison is ordinal and case-sensitive, so
			// "root/12ab" is kept as is.
			if (string.IsNullOrEmpty(path) || !path.EndsWith(searchString, StringComparison.Ordinal))
			{
				return path;
			}

			var parentInfo = Directory.GetParent(path);
			if (parentInfo == null)
			{
				return path;
			}

			return parentInfo.FullName;
		}

		private string CheckCache(PgvFindingOption findingOption)
		{
			logger.Info($"Looking for PGV with AppId {findingOption.AppId:X4} and Version {findingOption.VersionId:X4}");
			if (!pgvCache.TryGetValue(findingOption.VersionId, out var folderLocations))
			{
				logger.Info($"Did not find PGV with AppId {findingOption.AppId:X4} and Version {findingOption.VersionId:X4} in cache");
				return string.Empty;
			}

			// Logged whenever the version key exists, even if no cached path then validates.
			logger.Info($"Found PGV with AppId {findingOption.AppId:X4} and Version {findingOption.VersionId:X4} in old cache");
			// Returns the first cached path that still validates, in insertion order, or empty if
			// none does.
			return folderLocations.Find(location => ValidateFile(location, findingOption)) ?? string.Empty;
		}

		private string ValidateAndAddCache(string file, PgvFindingOption findingOption)
		{
			if (!ValidateFile(file, findingOption))
			{
				return string.Empty;
			}

			AddCache(findingOption.VersionId, file);
			return file;
		}

		private bool ValidateFile(string file, PgvFindingOption findingOption)
		{
			if (!File.Exists(file))
			{
				return false;
			}

			PgvHeaderInfo pgvHeaderInfo;
			try
			{
				// A header that fails to parse counts as invalid instead of propagating, so one
				// corrupt file does not stop a scan.
				pgvHeaderInfo = this.pgvParameterInfoParser.ParseHeader(file);
			}
			catch (Exception e)
			{
				logger.Error($"PGV {file} header could not be read {e}");
				return false;
			}
			bool valid = this.pgvFindValidator.Validate(pgvHeaderInfo, findingOption);

			if (!valid)
			{
				logger.Warning($"PGV {file} invalid. Looking for {findingOption.VersionId} with AppId: {findingOption.AppId}, BuildId:{findingOption.BuildId} but found {pgvHeaderInfo.VersionId} with AppId:{pgvHeaderInfo.AppId}, BuildId:{pgvHeaderInfo.BuildId}");
			}

			return valid;
		}
	}
}
