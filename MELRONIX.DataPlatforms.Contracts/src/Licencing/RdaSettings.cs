namespace MELRONIX.DataPlatforms.Contracts.Licencing
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary>
    /// Defines the <see cref="RdaSettings" />
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RdaSettings
    {
        /// <summary>
        /// Gets the ParameterGuid
        /// </summary>
        public static Guid ParameterGuid { get; } = Guid.Parse("6c21d26f-7ce6-43e7-9092-04965aff8cc9");

        /// <summary>
        /// Initializes a new instance of the <see cref="RdaSettings"/> class.
        /// </summary>
        /// <param name="appId">The appId<see cref="uint"/></param>
        /// <param name="appName">The appName<see cref="string"/></param>
        /// <param name="parameterRdaSettingStatus">The parameterRdaSettingStatus<see cref="ParametersRestrictionStatus"/></param>
        /// <param name="eventRdaSettingStatus">The eventRdaSettingStatus<see cref="EventsRestrictionStatus"/></param>
        /// <param name="unlockParameters">The unlockParameters<see cref="string[]"/></param>
        public RdaSettings(uint appId, string appName, ParametersRestrictionStatus parameterRdaSettingStatus, EventsRestrictionStatus eventRdaSettingStatus, string[] unlockParameters)
        {
            // The array is stored as given, not copied, so a caller who later changes an element
            // also changes UnlockParameters, though the identifiers built below keep their
            // original values.
            this.UnlockParameters = unlockParameters;

            this.ParameterRdaSettingStatus = parameterRdaSettingStatus;

            this.EventRdaSettingStatus = eventRdaSettingStatus;

            this.AppId = appId;

            this.AppName = appName;

            // Each identifier is the unlock parameter joined to the application name with a colon,
            // so "speed" for app "Logger" becomes "speed:Logger". The list is built once here and
            // keeps the order of the input; duplicate parameters give duplicate identifiers. A
            // null unlockParameters array makes this line throw, and a null app name yields a
            // trailing colon with nothing after it.
            this.UnlockParameterIdentifiers = this.UnlockParameters.Select(parameter => parameter + ":" + this.AppName).ToList();
        }

        /// <summary>
        /// Gets the AppId
        /// </summary>
        public uint AppId { get; }

        /// <summary>
        /// Gets the AppName
        /// </summary>
        public string AppName { get; }

        /// <summary>
        /// Gets the EventRdaSettingStatus
        /// </summary>
        public EventsRestrictionStatus EventRdaSettingStatus { get; }

        /// <summary>
        /// Gets the ParameterRdaSettingStatus
        /// </summary>
        public ParametersRestrictionStatus ParameterRdaSettingStatus { get; }

        /// <summary>
        /// Gets the UnlockParameters
        /// </summary>
        public IReadOnlyList<string> UnlockParameters { get; }

        /// <summary>
        /// Gets the UnlockParameterIdentifiers
        /// </summary>
        public IReadOnlyList<string> UnlockParameterIdentifiers { get; }
    }
}
