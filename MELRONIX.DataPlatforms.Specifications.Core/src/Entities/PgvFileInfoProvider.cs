/*
 * Maps a PGV id to a FileInfo for "<id>.pgv", resolved against the current working directory.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using System.IO;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	public class PgvFileInfoProvider : IPgvFileInfoProvider
	{
		public FileInfo Provide(string pgvId)
		{
			return new FileInfo($"{pgvId}.pgv");
		}
	}
}
