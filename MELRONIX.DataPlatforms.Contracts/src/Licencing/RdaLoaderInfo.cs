namespace MELRONIX.DataPlatforms.Contracts.Licencing
{
    using System;
    using MessagePack;

    /// <summary>
    /// Defines the <see cref="RdaLoaderInfo" />
    /// </summary>
    public class RdaLoaderInfo
    {
        /// <summary>
        /// Defines the <see cref="UnknownTeamId" />
        /// </summary>
        private const uint UnknownTeamId = 65535;

        /// <summary>
        /// Defines the ApplicationId
        /// </summary>
        public readonly uint ApplicationId;

        /// <summary>
        /// Defines the ApplicationName
        /// </summary>
        public readonly string ApplicationName;

        /// <summary>
        /// Defines the Checksum
        /// </summary>
        public readonly string Checksum;

        /// <summary>
        /// Defines the Rda2OwnerId
        /// </summary>
        public readonly uint Rda2OwnerId;

        /// <summary>
        /// Initializes a new instance of the <see cref="RdaLoaderInfo"/> class.
        /// </summary>
        /// <param name="applicationId">The applicationId<see cref="uint"/></param>
        /// <param name="applicationName">The applicationName<see cref="string"/></param>
        /// <param name="checksum">The checksum<see cref="string"/></param>
        /// <param name="rda2OwnerId">The rda2OwnerId<see cref="uint"/></param>
        public RdaLoaderInfo(uint applicationId, string applicationName, string checksum, uint rda2OwnerId = UnknownTeamId)
        {
            // Every field is readonly and set only here, so an instance cannot change once built.
            // The strings are stored as given with no null or format check.
            this.Checksum = checksum;

            this.ApplicationId = applicationId;

            this.ApplicationName = applicationName;

            // When no owner is passed, Rda2OwnerId defaults to UnknownTeamId (65535), so a caller
            // who needs to know whether an owner was supplied must compare against that value.
            this.Rda2OwnerId = rda2OwnerId;
        }
    }
}
