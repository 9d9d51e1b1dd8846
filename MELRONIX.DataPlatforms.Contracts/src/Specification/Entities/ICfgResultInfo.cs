namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public interface ICfgResultInfo
{
    /// <summary>
    /// Config id, the same uint passed to ProcessCfg.
    /// </summary>
    uint Id { get; }

    /// <summary>
    ///     Ids of PgvMas which are associated with this CfgMa. Results are sorted in following manner:
    ///     double period = -1;
    ///     foreach (var pgv in AssociatedPgvs)
    ///     {
    ///     var newPeriod = pgv.FileCreationSecs;
    ///     if (pgv.FileCreationSecs == period) Debug.Assert(pgv.FileCreationUSecs > period, "pgv results are not sorted");
    ///     }
    /// </summary>
    IReadOnlyList<PgvHeaderInfo> AssociatedPgvs { get; }

    SortedDictionary<ushort, List<ParameterCalcInfo>> PeriodicInfo { get; }

    /// <summary>
    /// Keyed by controller id, then by buffer end address, matching the per-controller map that
    /// ProvideRowInfo returns.
    /// </summary>
    SortedDictionary<byte, SortedDictionary<uint, List<ParameterCalcInfo>>> RowInfo { get; }

    SortedDictionary<byte, List<ControllerRowDataInfo>> ControllerInfo { get; }

    /// <summary>
    /// Keyed by the ushort event id used in ProvideEventDescriptionInfo.
    /// </summary>
    Dictionary<ushort, EventDescriptionInfo> EventDescriptionInfo { get; }

    IReadOnlyList<ErrorDefinitionsInfo> ErrorDefinitionInfo { get; }

    /// <summary>
    ///     Note : VirtualParameterInfo name is unique within a config
    /// </summary>
    IDictionary<string, VirtualParameterCalcInfo> VirtualParameterInfo { get; }

    IDictionary<string, GroupCalcInfo> GroupCalcInfo { get; }
}
