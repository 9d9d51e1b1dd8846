/*
 * Loads a PGV into a PgvConfigObject. The provider turns the id into a file, the whole file is
 * read into memory and deserialised by a serialiser created once per reader, and a new
 * RowChannelInfoParser builds the channels.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.Specifications.Core.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Parsers;
using MELRONIX.DataPlatforms.StarProcessor.Core.Factories;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;
using System.IO;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	public class PgvFileReader : IPgvFileReader
	{
		private readonly IPgvFileInfoProvider pgvFileInfoProvider;
		private readonly IPgvSerialiser pgvSerialiser;

		public PgvFileReader(IPgvFileInfoProvider pgvFileInfoProvider)
		{
			this.pgvFileInfoProvider = pgvFileInfoProvider;
			var serialiserFactory = new SerialiserFactory();
			this.pgvSerialiser = serialiserFactory.CreatePgvSerialiser();
		}

		public IPgvConfigObject Read(string pgvId)
		{
			FileInfo pgvFileInfo = this.pgvFileInfoProvider.Provide(pgvId);
			// The file name without its extension becomes the Pgv name, which PgvConfigObject.Id
			// parses as hex; "12AB.pgv" gives "12AB". ReadAllBytes throws if the file is absent.
			var pgv = this.pgvSerialiser.Deserialise(File.ReadAllBytes(pgvFileInfo.FullName), pgvFileInfo.Name.Replace(pgvFileInfo.Extension, ""), false);

			var rowChannelInfoParser = new RowChannelInfoParser();

			return new PgvConfigObject(pgv, rowChannelInfoParser);
		}
	}
}
