/*
 * Base class for value conversions that validates and interns the name, units and format string
 * and keeps an optional logger. Derived types supply the forward and reverse arithmetic and a
 * copy. The internal Convert and ConvertToRaw methods simply forward to Calculate and
 * CalculateRaw.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;
using System;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models.Adapters;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    /// <summary>
    /// Base Class for all Conversions.
    /// </summary>
    public abstract class ConversionBase : IValueConversion
    {
        /// <summary>
        /// Unlike the three strings, the logger is not null-checked, so a derived class must
        /// tolerate a null Logger.
        /// </summary>
        protected readonly ILogger Logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversionBase"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="units">The units.</param>
        /// <param name="formatString">The format string.</param>
        protected ConversionBase( string name, string units, string formatString, ILogger logger)
        {
            if (name == null)
            {
                throw new ArgumentNullException( nameof(name));
            }

            if (units == null)
            {
                throw new ArgumentNullException( nameof(units));
            }

            if (formatString == null)
            {
                throw new ArgumentNullException( nameof(formatString));
            }

            Logger = logger;
            // Interning makes conversions that repeat the same name, units or format string share
            // one string instance.
            Name = string.Intern(name);
            Units = string.Intern(units);
            FormatString = string.Intern(formatString);
        }

        public string FormatString { get; }

        public string Name { get; }

        public string Units { get; }

        public override string ToString()
        {
            return $"Name: {Name}, Units: {Units}, Format String: {FormatString}";
        }

        /// <summary>
        /// Converts the specified raw data.
        /// </summary>
        /// <param name="rawData">The raw data.</param>
        /// <returns></returns>
        internal double Convert(double rawData)
        {
            // Delegates to the derived Calculate, so behaviour on bad input, such as returning
            // NaN, is decided there.
            return Calculate(rawData);
        }

        internal double ConvertToRaw(double data)
        {
            return CalculateRaw(data);
        }

        public abstract double Calculate(double data);

        public abstract double CalculateRaw(double data);
        /// <summary>
        /// Derived types decide how deep the copy goes, for example whether the inner expression is
        /// copied.
        /// </summary>
        public abstract IValueConversion CreateCopy();
    }
}
