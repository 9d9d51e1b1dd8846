/*
 * Result for one Pgv header, grouping its row, controller, event, error and group calculation
 * info; row and controller lists are kept sorted by byte key.
 */
namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public interface IPgvResultInfo
{
    PgvHeaderInfo PgvHeaderInfo { get; }

    Guid Id { get; }

    SortedDictionary<byte, List<ParameterCalcInfo>> RowInfo { get; }

    SortedDictionary<byte, List<ControllerRowDataInfo>> ControllerInfo { get; }

    Dictionary<ushort, EventDescriptionInfo> EventInfo { get; }

    IReadOnlyList<ErrorDefinitionsInfo> ErrorDefinitionInfo { get; }

    Dictionary<string, GroupCalcInfo> GroupCalcInfos { get; }
}
