/*
 * Event data carrying the numeric PGV id and a readable reason, raised by PgvFileFinder when a
 * lookup finds nothing.
 */
using System;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities
{
	public class PgvFailedProcessingEventArgs : EventArgs
	{
		public PgvFailedProcessingEventArgs(uint pgvId, string message)
		{
			PgvId = pgvId;
			Message = message;
		}

		public uint PgvId { get; }
		public string Message { get; }
	}
}
