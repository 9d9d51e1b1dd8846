/*
 * Identity, name, units and format string describing a conversion.
 */
namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public interface IBaseConversionInfo
{
    Guid Id { get; }

    string FormatString { get; }

    string Name { get; }

    string Units { get; }
}
