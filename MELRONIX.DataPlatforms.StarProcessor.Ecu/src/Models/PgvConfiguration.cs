using System.Collections.Generic;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    public class PgvConfiguration : Configuration
    {
        /// <summary>
        /// The Constructor
        /// </summary>
        /// <param name="fullyQualifiedId">The fully qualified ID. Contains the combined application name/program ID</param>
        /// <param name="appName">The name of the application/configuration</param>
        /// <param name="ownerId">The owner ID. Only used by VGS to identify the source of the signals.</param>
        public PgvConfiguration(uint fullyQualifiedId, string appName, bool supportsRda, ushort ownerId)
        {
            FullyQualifiedId = fullyQualifiedId;
            AppName = appName;
            SupportsRda = supportsRda;
            OwnerId = ownerId;
            Identity = ConfigIdExtensions.GetPgvConfigurationIdentity(fullyQualifiedId, appName);
        }

        public uint FullyQualifiedId { get; }

        /// <summary>
        /// The low 16 bits are the program ID; for example 0x0003_1234 gives 0x1234.
        /// </summary>
        public ushort ProgramId => (ushort)(FullyQualifiedId & 0xFFFF);

        public string AppName { get; }

        public bool SupportsRda { get; }

        /// <summary>
        /// Only used by VGS
        /// </summary>
        public ushort OwnerId { get; }

        /// <inheritdoc />
        public override IReadOnlyCollection<uint> GetApplicationIds(string appName)
        {
            // Answers only from the single ID given in the constructor and ignores any application
            // registered through the add methods; the comparison is ordinal and case sensitive.
            return AppName.Equals(appName) ? new[] { FullyQualifiedId } : (IReadOnlyCollection<uint>)System.Array.Empty<uint>();
        }

        /// <inheritdoc />
        public override IReadOnlyDictionary<string, IReadOnlyCollection<uint>> GetApplications()
            => new Dictionary<string, IReadOnlyCollection<uint>>
            {
                { AppName, new List<uint> { FullyQualifiedId } }
            };
    }
}
