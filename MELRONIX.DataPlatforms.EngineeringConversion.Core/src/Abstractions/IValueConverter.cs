namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions
{
    /// <summary>
    /// Turns one raw value into its engineering value.
    /// </summary>
    public interface IValueConverter
    {
        double Convert(double input);
    }
}
