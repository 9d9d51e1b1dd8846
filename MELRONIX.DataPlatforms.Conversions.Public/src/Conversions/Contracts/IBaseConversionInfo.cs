namespace MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;

/// <summary>
/// What every conversion carries, whatever its kind.
/// </summary>
public interface IBaseConversionInfo
{
    string Name { get; }

    string Units { get; }

    string FormatString { get; }
}
