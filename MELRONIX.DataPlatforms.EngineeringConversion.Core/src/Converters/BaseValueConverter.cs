/*
 * Abstract base for value converters: it fixes a converter's Name at construction and leaves
 * Convert, which maps one double to another, to its subclasses.
 */
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters
{
    internal abstract class BaseValueConverter : IValueConverter
    {
        public readonly string Name;

        protected BaseValueConverter(string name)
        {
            Name = name;
        }

        public abstract double Convert(double input);
    }
}
