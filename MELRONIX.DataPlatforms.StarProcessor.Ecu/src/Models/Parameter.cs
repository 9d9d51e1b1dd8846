using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    /// <summary>
    /// Represents a ECU Parameter
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Parameter
    {
        #region Constructors and Destructors

        /// <summary>
        /// Values are stored as passed, with no range checks; minimum above maximum, or warning
        /// limits outside the hard limits, are not rejected.
        /// </summary>
        public Parameter(
            string identifier,
            string name,
            string description,
            double maximumValue,
            double minimumValue,
            double warningMaximumValue,
            double warningMinimumValue,
            double offset,
            uint dataBitMask,
            uint errorBitMask,
            string conversionFunctionName,
            IList<string> groupIdentifiers,
            string parameterChannelKey,
            string appName,
            string formatOverride,
            short bitShift,
            string unit)
        {
            Identifier = identifier;
            Name = name;
            Description = description;
            MaximumValue = maximumValue;
            MinimumValue = minimumValue;
            WarningMaximumValue = warningMaximumValue;
            WarningMinimumValue = warningMinimumValue;
            Offset = offset;
            DataBitMask = dataBitMask;
            ErrorBitMask = errorBitMask;
            ConversionFunctionName = conversionFunctionName;
            GroupIdentifiers = groupIdentifiers;
            ParameterChannelKey = parameterChannelKey;
            AppName = appName;
            FormatOverride = formatOverride;
            BitShift = bitShift;
            Unit = unit;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Now contains the app name, which is used by e.g. VGS to identify the signal
        /// </summary>
        public string AppName
        {
            get;
        }

        /// <summary>
        /// Right shift applied to the data prior to applying the conversions
        /// and offset logic.
        /// </summary>
        public short BitShift
        {
            get;
        }

        public string ConversionFunctionName
        {
            get;
        }

        /// <summary>
        /// DataBitMask and ErrorBitMask pick out which bits of the raw word hold the value and
        /// which hold error flags.
        /// </summary>
        public uint DataBitMask
        {
            get;
        }

        public string Description
        {
            get;
        }

        public uint ErrorBitMask
        {
            get;
        }

        /// <summary>
        /// Override the format specified in the conversion.
        ///
        /// This could be temporary and go away.
        /// </summary>
        public string FormatOverride
        {
            get;
        }

        /// <summary>
        /// A list of ${parameter-group} that this parameter is associated with.
        /// </summary>
        public IList<string> GroupIdentifiers
        {
            get;
        }

        public string Identifier
        {
            get;
        }

        public double MaximumValue
        {
            get;
        }

        public double MinimumValue
        {
            get;
        }

        public string Name
        {
            get;
        }

        public double Offset
        {
            get;
        }

        public string ParameterChannelKey
        {
            get;
        }

        public string Unit
        {
            get;
        }

        public double WarningMaximumValue
        {
            get;
        }

        public double WarningMinimumValue
        {
            get;
        }

        #endregion
    }
}
