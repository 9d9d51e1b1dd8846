using System.Diagnostics;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    /// <summary>
    /// Immutable description of an application and its parameter groups; Merge builds a new
    /// instance.
    /// </summary>
    [DebuggerDisplay("{AppId}:{Name}:{ParameterGroupIds.Count}")]
    public class ApplicationGroup
    {
        /// <summary>Initializes a new instance of the <see cref="ApplicationGroup" /> class.</summary>
        /// <param name="appName">Name of the application.</param>
        /// <param name="description">The description.</param>
        /// <param name="appId">The application identifier.</param>
        /// <param name="parameterGroupIds">The parameter group ids.</param>
        /// <param name="supportsRda">if set to <c>true</c> [supports Remote Data Acquisition].</param>
        /// <param name="rdaOwnerId">The remote application id.</param>
        public ApplicationGroup(string appName, string description, uint? appId, List<string> parameterGroupIds, bool supportsRda, uint? rdaOwnerId)
        {
            Name = appName;
            Description = description;
            AppId = appId;
            ParameterGroupIds = parameterGroupIds;
            SupportsRda = supportsRda;
            RdaOwnerId = rdaOwnerId;
        }

        /// <summary>Gets the application identifier.</summary>
        /// <value>The application identifier.</value>
        public uint? AppId { get; }

        /// <summary>Gets the description.</summary>
        /// <value>The description.</value>
        public string Description { get; }

        /// <summary>Gets the name.</summary>
        /// <value>The name.</value>
        public string Name { get; }

        /// <summary>Gets the parameter group ids.</summary>
        /// <value>The parameter group ids.</value>
        public List<string> ParameterGroupIds { get; }

        /// <summary>Gets a value indicating whether [supports Remote Data Acquisition].</summary>
        /// <value><c>true</c> if [supports Remote Data Acquisition]; otherwise, <c>false</c>.</value>
        public bool SupportsRda { get; }

        /// <summary>Gets the remote data acquisition owner id.</summary>
        /// <value>The remote application id.</value>
        public uint? RdaOwnerId { get; }

        /// <summary>Merges the specified application groups.</summary>
        /// <param name="other">The other application group.</param>
        /// <returns>Merged result.</returns>
        public ApplicationGroup Merge(ApplicationGroup other)
        {
            // Only groups with equal AppId, Name and RdaOwnerId may be merged; any difference
            // throws.
            if (other.AppId != AppId)
                throw new ArgumentException("Provided application group does not have the same AppId! Merging not allowed.");

            if (other.Name != Name)
                throw new ArgumentException("Provided application group does not have the same name! Merging not allowed.");

            if (other.RdaOwnerId != RdaOwnerId)
                throw new ArgumentException("Provided application group does not have the same Rda owner id! Merging not allowed.");

            // Keeps this group's order first and drops duplicates, for example [a,b] merged with
            // [b,c] gives [a,b,c].
            var parameterGroupIds = ParameterGroupIds.Union(other.ParameterGroupIds).Distinct().ToList();
            // The merged group supports RDA if either input does; Description is taken from this
            // group.
            var supportsRda = SupportsRda || other.SupportsRda;
            return new ApplicationGroup(Name, Description, AppId, parameterGroupIds, supportsRda, RdaOwnerId);
        }
    }
}
