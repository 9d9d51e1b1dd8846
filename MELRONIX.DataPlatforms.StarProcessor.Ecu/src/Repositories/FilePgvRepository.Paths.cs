using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;

public partial class FilePgvRepository
{
   private bool TryGetPgvByPaths(ushort programId, ushort appId, string? pathHint, ICollection<string> paths, out Pgv? pgv, ref bool onlyUnusablePgvFound)
   {
      pgv = null;
      if (paths.Count == 0)
      {
         return false;
      }

      // Predicted files are looked for by a 4-digit lower-case hex name, e.g. program 0x1A2B gives
      // "1a2b.pgv", directly in each directory and in a subfolder named after the program id.
      var fileName = $"{programId:x4}.pgv";
      IEnumerable<string> candidatePaths = paths;
      if (!string.IsNullOrWhiteSpace(pathHint))
      {
         candidatePaths = paths.Where(x => x.EndsWith(pathHint)).Union(paths.Where(x => !x.EndsWith(pathHint)));
      }

      foreach (var candidatePath in candidatePaths)
      {
         foreach (var combinedPath in new[] { Path.Combine(candidatePath, fileName), Path.Combine(candidatePath, $"{programId:x4}", fileName) })
         {
            if (!fileSystemService.FileExists(combinedPath))
            {
               continue;
            }

            logger.Debug($"PGV {programId:X4} found at '{combinedPath}' (predicted)");

            if (!TryGetValidPgv(programId, appId, combinedPath, out var validPgv))
            {
               onlyUnusablePgvFound = true;
               continue;
            }

            pgv = validPgv;
            return true;
         }
      }

      return false;
   }
}
