/*
 * Bundles the decoded sample words, the row DTO, session key, data source and timestamp of one
 * packet into a single read-only object. The primary constructor copies each argument unchanged
 * into a public readonly field.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities
{
    [ExcludeFromCodeCoverage]
    public class ErrorPacketInfo(
        IReadOnlyList<RowSampleWords> samples,
        SampleRowDto sampleRowDto,
        string sessionKey,
        string dataSource,
        ulong timestamp)
        : IDisposable
    {
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        public readonly IReadOnlyList<RowSampleWords> Samples = samples;

        public readonly SampleRowDto SampleRowDto = sampleRowDto;

        public readonly string SessionKey = sessionKey;

        public readonly string DataSource = dataSource;

        public readonly ulong TimeStamp = timestamp;

        /// <summary>
        /// Only records that disposal ran. Neither the held samples nor the row DTO is disposed
        /// here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
        }
    }
}
