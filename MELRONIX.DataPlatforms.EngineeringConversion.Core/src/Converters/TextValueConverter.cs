/*
 * A value converter built from numeric values, their matching strings and a default string; its
 * numeric Convert passes the input through unchanged.
 */
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters
{
    internal sealed class TextValueConverter : BaseValueConverter
    {
        private readonly double[] values;
        private readonly string[] stringValues;
        private readonly string defaultValue;

        public TextValueConverter(string name, double[] values, string[] stringValues, string defaultValue)
            : base(name)
        {
            this.values = values;
            this.stringValues = stringValues;
            this.defaultValue = defaultValue;
        }

        public override double Convert(double input)
        {
            return input;
        }
    }
}
